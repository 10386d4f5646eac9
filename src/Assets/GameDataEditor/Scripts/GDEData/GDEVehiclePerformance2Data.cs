#region Auto-generated code
// Generated with GameDataEditor (http://www.gamedataeditor.com)
// WARNING: Changes to this file may be lost. 
using UnityEngine;
using System.Collections.Generic;

namespace GameDataEditor
{
	/// <summary>
	/// Holds one vehicle record. Scalar fields sit behind properties whose setters write through to
	/// GDEDataManager. The list fields are public and are written only when the matching Set_
	/// method is called. Each stored key is the record key, an underscore and a field key: record
	/// "car1" with idKey gives "car1_id".
	/// </summary>
	public class GDEVehiclePerformance2Data : IGDEData
	{
		/// <summary>
		/// Leaves _key empty. Until LoadFromDict or LoadFromSavedData assigns a record key, setters
		/// and Set_ methods compose keys such as "_id", which have no record prefix.
		/// </summary>
		public GDEVehiclePerformance2Data()
		{
			_key = string.Empty;
		}
		
		/// <summary>
		/// Stores only the record key. Every field keeps its type default (0, null or a zero
		/// Vector3) until a load call fills it.
		/// </summary>
		public GDEVehiclePerformance2Data(string key)
		{
			_key = key;
		}
		
		#region Keys
		
		/// <summary>
		/// Each field key is used in two places. It is the lookup name inside the record dictionary
		/// in LoadFromDict and the Reset methods. It is also the suffix of the composed store key.
		/// Renaming one changes where both the reads and the writes go.
		/// </summary>
		private static string idKey = "id";
		private static string unlockMoneyKey = "unlockMoney";
		private static string nowelBrakingSpeedKey = "nowelBrakingSpeed";
		private static string wheelRadiuKey = "wheelRadiu";
		private static string wheelWidthKey = "wheelWidth";
		private static string rotateSpeedKey = "rotateSpeed";
		private static string maxSteerKey = "maxSteer";
		private static string RacerNameKey = "RacerName";
		private static string bodyRotateKey = "bodyRotate";
		private static string engineUnlockMenoyArrayKey = "engineUnlockMenoyArray";
		private static string handlingUnlockMenoyArrayKey = "handlingUnlockMenoyArray";
		private static string brakingUnlockMenoyArrayKey = "brakingUnlockMenoyArray";
		private static string frameUnlockMenoyArrayKey = "frameUnlockMenoyArray";
		private static string bodyColorUnlockMenoyArrayKey = "bodyColorUnlockMenoyArray";
		private static string wheelUnlockMenoyArrayKey = "wheelUnlockMenoyArray";
		private static string engineMaxSpeedArrayKey = "engineMaxSpeedArray";
		private static string engineAccelerationSpeedArrayKey = "engineAccelerationSpeedArray";
		private static string handlingMaxSpeedArrayKey = "handlingMaxSpeedArray";
		private static string handlingAddSpeedArrayKey = "handlingAddSpeedArray";
		private static string brakingSpeedArrayKey = "brakingSpeedArray";
		private static string frameArrayKey = "frameArray";
		
		#endregion
		
		#region Members
		
		private int _id;
		public int id
		{
			get
			{
				return _id;
			}
			set
			{
				
				// Skips the store call when the value is unchanged, so assigning the same id again
				// writes nothing.
				if (_id != value)
				{
					_id = value;
					// Writes only this one field under its composed key; no other field of the
					// record is touched.
					GDEDataManager.SetInt(_key + "_" + idKey, _id);
				}
			}
		}
		
		private int _unlockMoney;
		public int unlockMoney
		{
			get
			{
				return _unlockMoney;
			}
			set
			{
				
				// Follows the same rule as id: only a real change reaches GDEDataManager.SetInt.
				if (_unlockMoney != value)
				{
					_unlockMoney = value;
					GDEDataManager.SetInt(_key + "_" + unlockMoneyKey, _unlockMoney);
				}
			}
		}
		
		/// <summary>
		/// The list fields have no setter logic. Adding, removing or replacing elements changes
		/// only this object. The matching Set_ method must be called before the new contents reach
		/// GDEDataManager.
		/// </summary>
		public List<int> engineUnlockMenoyArray;
		
		public List<int> handlingUnlockMenoyArray;
		
		public List<int> brakingUnlockMenoyArray;
		
		public List<int> frameUnlockMenoyArray;
		
		public List<int> bodyColorUnlockMenoyArray;
		
		public List<int> wheelUnlockMenoyArray;
		
		/// <summary>
		/// These float lists follow the same pattern as the int lists above, but they are stored
		/// through SetFloatList and read back through GetFloatList.
		/// </summary>
		public List<float> engineMaxSpeedArray;
		
		public List<float> engineAccelerationSpeedArray;
		
		public List<float> handlingMaxSpeedArray;
		
		public List<float> handlingAddSpeedArray;
		
		public List<float> brakingSpeedArray;

		public List<float> frameArray;
		
		
		private float _nowelBrakingSpeed;
		public float nowelBrakingSpeed
		{
			get
			{
				return _nowelBrakingSpeed;
			}
			set
			{
				
				// The float comparison is exact, so any change at all, even in the last bit,
				// triggers a write.
				if (_nowelBrakingSpeed != value)
				{
					_nowelBrakingSpeed = value;
					GDEDataManager.SetFloat(_key + "_" + nowelBrakingSpeedKey, _nowelBrakingSpeed);
				}
			}
		}
		
		
		private float _wheelRadiu;
		public float wheelRadiu
		{
			get
			{
				return _wheelRadiu;
			}
			set
			{
				
				if (_wheelRadiu != value)
				{
					_wheelRadiu = value;
					// Stores under "<record>_wheelRadiu", spelled exactly as wheelRadiuKey defines
					// it.
					GDEDataManager.SetFloat(_key + "_" + wheelRadiuKey, _wheelRadiu);
				}
			}
		}
		
		
		private float _wheelWidth;
		public float wheelWidth
		{
			get
			{
				return _wheelWidth;
			}
			set
			{
				
				if (_wheelWidth != value)
				{
					_wheelWidth = value;
					GDEDataManager.SetFloat(_key + "_" + wheelWidthKey, _wheelWidth);
				}
			}
		}
		
		
		private float _rotateSpeed;
		public float rotateSpeed
		{
			get
			{
				return _rotateSpeed;
			}
			set
			{
				
				if (_rotateSpeed != value)
				{
					_rotateSpeed = value;
					GDEDataManager.SetFloat(_key + "_" + rotateSpeedKey, _rotateSpeed);
				}
			}
		}
		
		
		private float _maxSteer;
		public float maxSteer
		{
			get
			{
				return _maxSteer;
			}
			set
			{
				
				if (_maxSteer != value)
				{
					// Like the other float setters, this passes the new value through unchanged;
					// nothing here clamps or validates it.
					_maxSteer = value;
					GDEDataManager.SetFloat(_key + "_" + maxSteerKey, _maxSteer);
				}
			}
		}
		
		
		private string _RacerName;
		public string RacerName
		{
			get
			{
				return _RacerName;
			}
			set
			{
				
				// The C# string != compares contents, so a different string instance with the same
				// characters is not written. Changing from null to text, or from text to null,
				// counts as a change.
				if (_RacerName != value)
				{
					_RacerName = value;
					GDEDataManager.SetString(_key + "_" + RacerNameKey, _RacerName);
				}
			}
		}
		
		
		private Vector3 _bodyRotate;
		public Vector3 bodyRotate
		{
			get
			{
				return _bodyRotate;
			}
			set
			{
				
				// Unity's Vector3 != compares approximately, so vectors that differ by less than a
				// very small tolerance count as equal. In that case the field keeps its old value
				// and nothing is stored.
				if (_bodyRotate != value)
				{
					_bodyRotate = value;
					GDEDataManager.SetVector3(_key + "_" + bodyRotateKey, _bodyRotate);
				}
			}
		}
		
		#endregion
		
		#region List Setters
		
		public void Set_engineUnlockMenoyArray()
		{
			// Sends the list reference the field holds at call time, with whatever it contains
			// then. A null field is passed along as null.
			GDEDataManager.SetIntList(_key + "_" + engineUnlockMenoyArrayKey, engineUnlockMenoyArray);
		}
		
		public void Set_handlingUnlockMenoyArray()
		{
			GDEDataManager.SetIntList(_key + "_" + handlingUnlockMenoyArrayKey, handlingUnlockMenoyArray);
		}
		
		public void Set_brakingUnlockMenoyArray()
		{
			GDEDataManager.SetIntList(_key + "_" + brakingUnlockMenoyArrayKey, brakingUnlockMenoyArray);
		}
		
		public void Set_frameUnlockMenoyArray()
		{
			// Must be called again after each batch of edits to frameUnlockMenoyArray; later edits
			// are not picked up on their own.
			GDEDataManager.SetIntList(_key + "_" + frameUnlockMenoyArrayKey, frameUnlockMenoyArray);
		}
		
		public void Set_bodyColorUnlockMenoyArray()
		{
			GDEDataManager.SetIntList(_key + "_" + bodyColorUnlockMenoyArrayKey, bodyColorUnlockMenoyArray);
		}
		
		public void Set_wheelUnlockMenoyArray()
		{
			GDEDataManager.SetIntList(_key + "_" + wheelUnlockMenoyArrayKey, wheelUnlockMenoyArray);
		}
		
		public void Set_engineMaxSpeedArray()
		{
			// Float-list variant of the same pattern: the key is the record key plus
			// "_engineMaxSpeedArray".
			GDEDataManager.SetFloatList(_key + "_" + engineMaxSpeedArrayKey, engineMaxSpeedArray);
		}
		
		public void Set_engineAccelerationSpeedArray()
		{
			GDEDataManager.SetFloatList(_key + "_" + engineAccelerationSpeedArrayKey, engineAccelerationSpeedArray);
		}
		
		public void Set_handlingMaxSpeedArray()
		{
			GDEDataManager.SetFloatList(_key + "_" + handlingMaxSpeedArrayKey, handlingMaxSpeedArray);
		}
		
		public void Set_handlingAddSpeedArray()
		{
			GDEDataManager.SetFloatList(_key + "_" + handlingAddSpeedArrayKey, handlingAddSpeedArray);
		}
		
		public void Set_brakingSpeedArray()
		{
			GDEDataManager.SetFloatList(_key + "_" + brakingSpeedArrayKey, brakingSpeedArray);
		}

		public void Set_frameArray()
		{
			// Last of the twelve list setters. Each one writes only its own list.
			GDEDataManager.SetFloatList(_key + "_" + frameArrayKey, frameArray);
		}

		#endregion
		
		#region Load
		
		/// <summary>
		/// Loads in two passes. The first reads every field from the record dictionary straight
		/// into the backing fields. The second calls LoadFromSavedData, which hands those values in
		/// as the second argument of each store lookup. With a null dictionary, only the second
		/// pass runs, on the current field values.
		/// </summary>
		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			// Sets _key before anything else, so the second pass composes keys for this record.
			_key = dataKey;
			if (dict == null)
			{
				LoadFromSavedData(dataKey);
				return;
			}
			// The out arguments write straight into the backing fields and bypass the property
			// setters. Loading therefore triggers no SetInt, SetFloat or other store writes.
			dict.TryGetInt(idKey, out _id);
			dict.TryGetInt(unlockMoneyKey, out _unlockMoney);
			dict.TryGetFloat(nowelBrakingSpeedKey, out _nowelBrakingSpeed);
			dict.TryGetFloat(wheelRadiuKey, out _wheelRadiu);
			dict.TryGetFloat(wheelWidthKey, out _wheelWidth);
			dict.TryGetFloat(rotateSpeedKey, out _rotateSpeed);
			dict.TryGetFloat(maxSteerKey, out _maxSteer);
			dict.TryGetString(RacerNameKey, out _RacerName);
			dict.TryGetVector3(bodyRotateKey, out _bodyRotate);
			// An out argument is always assigned by the callee, so each list field is replaced
			// here by whatever TryGetIntList hands back, even if the dictionary lacks the key. Any
			// list reference held elsewhere no longer matches the field afterwards.
			dict.TryGetIntList(engineUnlockMenoyArrayKey, out engineUnlockMenoyArray);
			dict.TryGetIntList(handlingUnlockMenoyArrayKey, out handlingUnlockMenoyArray);
			dict.TryGetIntList(brakingUnlockMenoyArrayKey, out brakingUnlockMenoyArray);
			dict.TryGetIntList(frameUnlockMenoyArrayKey, out frameUnlockMenoyArray);
			dict.TryGetIntList(bodyColorUnlockMenoyArrayKey, out bodyColorUnlockMenoyArray);
			dict.TryGetIntList(wheelUnlockMenoyArrayKey, out wheelUnlockMenoyArray);
			dict.TryGetFloatList(engineMaxSpeedArrayKey, out engineMaxSpeedArray);
			dict.TryGetFloatList(engineAccelerationSpeedArrayKey, out engineAccelerationSpeedArray);
			dict.TryGetFloatList(handlingMaxSpeedArrayKey, out handlingMaxSpeedArray);
			dict.TryGetFloatList(handlingAddSpeedArrayKey, out handlingAddSpeedArray);
			dict.TryGetFloatList(brakingSpeedArrayKey, out brakingSpeedArray);
			dict.TryGetFloatList(frameArrayKey, out frameArray);
			
			// Runs after all dictionary reads, so each value from the dictionary is what the
			// saved-data lookup receives alongside its key.
			LoadFromSavedData(dataKey);
		}
		
		/// <summary>
		/// Reads every field from GDEDataManager under "&lt;dataKey&gt;_&lt;fieldKey&gt;", passing
		/// the field's current value as the second argument. Calling it alone, on a fresh object,
		/// passes type defaults there. Calling it through LoadFromDict passes the dictionary
		/// values.
		/// </summary>
		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;
			// Example: with dataKey "car1", this looks up "car1_id" and hands in the current _id
			// alongside it.
			_id = GDEDataManager.GetInt(_key + "_" + idKey, _id);
			_unlockMoney = GDEDataManager.GetInt(_key + "_" + unlockMoneyKey, _unlockMoney);
			_nowelBrakingSpeed = GDEDataManager.GetFloat(_key + "_" + nowelBrakingSpeedKey, _nowelBrakingSpeed);
			_wheelRadiu = GDEDataManager.GetFloat(_key + "_" + wheelRadiuKey, _wheelRadiu);
			_wheelWidth = GDEDataManager.GetFloat(_key + "_" + wheelWidthKey, _wheelWidth);
			_rotateSpeed = GDEDataManager.GetFloat(_key + "_" + rotateSpeedKey, _rotateSpeed);
			_maxSteer = GDEDataManager.GetFloat(_key + "_" + maxSteerKey, _maxSteer);
			_RacerName = GDEDataManager.GetString(_key + "_" + RacerNameKey, _RacerName);
			_bodyRotate = GDEDataManager.GetVector3(_key + "_" + bodyRotateKey, _bodyRotate);
			// The returned list reference replaces the field, so any reference taken before
			// loading may no longer be the field's list.
			engineUnlockMenoyArray = GDEDataManager.GetIntList(_key + "_" + engineUnlockMenoyArrayKey, engineUnlockMenoyArray);
			handlingUnlockMenoyArray = GDEDataManager.GetIntList(_key + "_" + handlingUnlockMenoyArrayKey, handlingUnlockMenoyArray);
			brakingUnlockMenoyArray = GDEDataManager.GetIntList(_key + "_" + brakingUnlockMenoyArrayKey, brakingUnlockMenoyArray);
			frameUnlockMenoyArray = GDEDataManager.GetIntList(_key + "_" + frameUnlockMenoyArrayKey, frameUnlockMenoyArray);
			bodyColorUnlockMenoyArray = GDEDataManager.GetIntList(_key + "_" + bodyColorUnlockMenoyArrayKey, bodyColorUnlockMenoyArray);
			wheelUnlockMenoyArray = GDEDataManager.GetIntList(_key + "_" + wheelUnlockMenoyArrayKey, wheelUnlockMenoyArray);
			engineMaxSpeedArray = GDEDataManager.GetFloatList(_key + "_" + engineMaxSpeedArrayKey, engineMaxSpeedArray);
			engineAccelerationSpeedArray = GDEDataManager.GetFloatList(_key + "_" + engineAccelerationSpeedArrayKey, engineAccelerationSpeedArray);
			handlingMaxSpeedArray = GDEDataManager.GetFloatList(_key + "_" + handlingMaxSpeedArrayKey, handlingMaxSpeedArray);
			handlingAddSpeedArray = GDEDataManager.GetFloatList(_key + "_" + handlingAddSpeedArrayKey, handlingAddSpeedArray);
			brakingSpeedArray = GDEDataManager.GetFloatList(_key + "_" + brakingSpeedArrayKey, brakingSpeedArray);
			frameArray = GDEDataManager.GetFloatList(_key + "_" + frameArrayKey, frameArray);
		}
		
		#endregion
		
		#region Reset
		
		/// <summary>
		/// Resets the field member to its default value.
		/// </summary>
		public void Reset_id()
		{
			// Reset sequence: reset the stored entry for this one field, fetch the record
			// dictionary for _key, then read the field from that dictionary into the backing
			// field. The read bypasses the setter, so it causes no new write.
			GDEDataManager.ResetToDefault(_key, idKey);
			Dictionary<string, object> data;
			// The value comes from the dictionary Get returns, not from a saved-data lookup. That
			// is the difference from ResetAll, which also runs LoadFromSavedData.
			GDEDataManager.Get(_key, out data);
			data.TryGetInt(idKey, out _id);
		}
		
		/// <summary>
		/// Resets the field member to its default value.
		/// </summary>
		public void Reset_unlockMoney()
		{
			GDEDataManager.ResetToDefault(_key, unlockMoneyKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			// The backing field is assigned directly, so the unchanged-value check in the
			// unlockMoney setter plays no part here.
			data.TryGetInt(unlockMoneyKey, out _unlockMoney);
		}
		
		/// <summary>
		/// Resets the field member to its default value.
		/// </summary>
		public void Reset_nowelBrakingSpeed()
		{
			GDEDataManager.ResetToDefault(_key, nowelBrakingSpeedKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetFloat(nowelBrakingSpeedKey, out _nowelBrakingSpeed);
		}
		
		/// <summary>
		/// Resets the field member to its default value.
		/// </summary>
		public void Reset_wheelRadiu()
		{
			GDEDataManager.ResetToDefault(_key, wheelRadiuKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetFloat(wheelRadiuKey, out _wheelRadiu);
		}
		
		/// <summary>
		/// Resets the field member to its default value.
		/// </summary>
		public void Reset_wheelWidth()
		{
			GDEDataManager.ResetToDefault(_key, wheelWidthKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetFloat(wheelWidthKey, out _wheelWidth);
		}
		
		/// <summary>
		/// Resets the field member to its default value.
		/// </summary>
		public void Reset_rotateSpeed()
		{
			GDEDataManager.ResetToDefault(_key, rotateSpeedKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetFloat(rotateSpeedKey, out _rotateSpeed);
		}
		
		/// <summary>
		/// Resets the field member to its default value.
		/// </summary>
		public void Reset_maxSteer()
		{
			GDEDataManager.ResetToDefault(_key, maxSteerKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetFloat(maxSteerKey, out _maxSteer);
		}
		
		/// <summary>
		/// Resets the field member to its default value.
		/// </summary>
		public void Reset_RacerName()
		{
			GDEDataManager.ResetToDefault(_key, RacerNameKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			// After the reset, _RacerName holds whatever TryGetString assigns through its out
			// argument, possibly null.
			data.TryGetString(RacerNameKey, out _RacerName);
		}
		
		/// <summary>
		/// Resets the field member to its default value.
		/// </summary>
		public void Reset_bodyRotate()
		{
			GDEDataManager.ResetToDefault(_key, bodyRotateKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			// This assignment bypasses the approximate comparison in the bodyRotate setter, so the
			// value read here is taken as is.
			data.TryGetVector3(bodyRotateKey, out _bodyRotate);
		}
		
		/// <summary>
		/// Resets the field member to its default value.
		/// </summary>
		public void Reset_engineUnlockMenoyArray()
		{
			GDEDataManager.ResetToDefault(_key, engineUnlockMenoyArrayKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			// Replaces the list reference. Edits made to the old list object are not carried into
			// the field.
			data.TryGetIntList(engineUnlockMenoyArrayKey, out engineUnlockMenoyArray);
		}
		
		/// <summary>
		/// Resets the field member to its default value.
		/// </summary>
		public void Reset_handlingUnlockMenoyArray()
		{
			GDEDataManager.ResetToDefault(_key, handlingUnlockMenoyArrayKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(handlingUnlockMenoyArrayKey, out handlingUnlockMenoyArray);
		}
		
		/// <summary>
		/// Resets the field member to its default value.
		/// </summary>
		public void Reset_brakingUnlockMenoyArray()
		{
			GDEDataManager.ResetToDefault(_key, brakingUnlockMenoyArrayKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(brakingUnlockMenoyArrayKey, out brakingUnlockMenoyArray);
		}
		
		/// <summary>
		/// Resets the field member to its default value.
		/// </summary>
		public void Reset_frameUnlockMenoyArray()
		{
			GDEDataManager.ResetToDefault(_key, frameUnlockMenoyArrayKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(frameUnlockMenoyArrayKey, out frameUnlockMenoyArray);
		}
		
		/// <summary>
		/// Resets the field member to its default value.
		/// </summary>
		public void Reset_bodyColorUnlockMenoyArray()
		{
			GDEDataManager.ResetToDefault(_key, bodyColorUnlockMenoyArrayKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(bodyColorUnlockMenoyArrayKey, out bodyColorUnlockMenoyArray);
		}
		
		/// <summary>
		/// Resets the field member to its default value.
		/// </summary>
		public void Reset_wheelUnlockMenoyArray()
		{
			GDEDataManager.ResetToDefault(_key, wheelUnlockMenoyArrayKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetIntList(wheelUnlockMenoyArrayKey, out wheelUnlockMenoyArray);
		}
		
		/// <summary>
		/// Resets the field member to its default value.
		/// </summary>
		public void Reset_engineMaxSpeedArray()
		{
			GDEDataManager.ResetToDefault(_key, engineMaxSpeedArrayKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			// Same sequence as the int-list resets, using the float-list lookup.
			data.TryGetFloatList(engineMaxSpeedArrayKey, out engineMaxSpeedArray);
		}
		
		/// <summary>
		/// Resets the field member to its default value.
		/// </summary>
		public void Reset_engineAccelerationSpeedArray()
		{
			GDEDataManager.ResetToDefault(_key, engineAccelerationSpeedArrayKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetFloatList(engineAccelerationSpeedArrayKey, out engineAccelerationSpeedArray);
		}
		
		/// <summary>
		/// Resets the field member to its default value.
		/// </summary>
		public void Reset_handlingMaxSpeedArray()
		{
			GDEDataManager.ResetToDefault(_key, handlingMaxSpeedArrayKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetFloatList(handlingMaxSpeedArrayKey, out handlingMaxSpeedArray);
		}
		
		/// <summary>
		/// Resets the field member to its default value.
		/// </summary>
		public void Reset_handlingAddSpeedArray()
		{
			GDEDataManager.ResetToDefault(_key, handlingAddSpeedArrayKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetFloatList(handlingAddSpeedArrayKey, out handlingAddSpeedArray);
		}
		
		/// <summary>
		/// Resets the field member to its default value.
		/// </summary>
		public void Reset_brakingSpeedArray()
		{
			GDEDataManager.ResetToDefault(_key, brakingSpeedArrayKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			data.TryGetFloatList(brakingSpeedArrayKey, out brakingSpeedArray);
		}

		/// <summary>
		/// Resets the field member to its default value.
		/// </summary>
		public void Reset_frameArray()
		{
			GDEDataManager.ResetToDefault(_key, frameArrayKey);
			Dictionary<string, object> data;
			GDEDataManager.Get(_key, out data);
			// Only frameArray is reset. frameUnlockMenoyArray, stored under a separate key, keeps
			// its current value and store entry.
			data.TryGetFloatList(frameArrayKey, out frameArray);
		}

		/// <summary>
		/// Resets all field members to their default values.
		/// </summary>
		public void ResetAll()
		{
			// A field key added to the class must also get a line in this list, or ResetAll leaves
			// that field's stored entry untouched.
			GDEDataManager.ResetToDefault(_key, idKey);
			GDEDataManager.ResetToDefault(_key, RacerNameKey);
			GDEDataManager.ResetToDefault(_key, unlockMoneyKey);
			GDEDataManager.ResetToDefault(_key, engineMaxSpeedArrayKey);
			GDEDataManager.ResetToDefault(_key, engineAccelerationSpeedArrayKey);
			GDEDataManager.ResetToDefault(_key, engineUnlockMenoyArrayKey);
			GDEDataManager.ResetToDefault(_key, handlingMaxSpeedArrayKey);
			GDEDataManager.ResetToDefault(_key, handlingAddSpeedArrayKey);
			GDEDataManager.ResetToDefault(_key, handlingUnlockMenoyArrayKey);
			GDEDataManager.ResetToDefault(_key, nowelBrakingSpeedKey);
			GDEDataManager.ResetToDefault(_key, brakingSpeedArrayKey);
			GDEDataManager.ResetToDefault(_key, brakingUnlockMenoyArrayKey);
			GDEDataManager.ResetToDefault(_key, frameArrayKey);
			GDEDataManager.ResetToDefault(_key, frameUnlockMenoyArrayKey);
			GDEDataManager.ResetToDefault(_key, bodyColorUnlockMenoyArrayKey);
			GDEDataManager.ResetToDefault(_key, wheelRadiuKey);
			GDEDataManager.ResetToDefault(_key, wheelWidthKey);
			GDEDataManager.ResetToDefault(_key, wheelUnlockMenoyArrayKey);
			GDEDataManager.ResetToDefault(_key, bodyRotateKey);
			GDEDataManager.ResetToDefault(_key, rotateSpeedKey);
			GDEDataManager.ResetToDefault(_key, maxSteerKey);
			
			Dictionary<string, object> data;
			// Fetches the record dictionary once, after every stored entry has been reset.
			GDEDataManager.Get(_key, out data);
			// Goes through LoadFromDict, so the dictionary values fill the fields and
			// LoadFromSavedData then runs on top of them. If Get yields a null dictionary, only
			// the saved-data pass runs.
			LoadFromDict(_key, data);
		}

		#endregion
	}
}
#endregion
