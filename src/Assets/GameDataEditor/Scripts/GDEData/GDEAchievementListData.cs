#region Auto-generated code
// Generated with GameDataEditor (http://www.gamedataeditor.com)
// WARNING: Changes to this file may be lost. 
using UnityEngine;
using System.Collections.Generic;

namespace GameDataEditor
{
	/// <summary>
	/// Data object for one achievement item. LoadFromDict reads the seven fields from a dictionary
	/// of game data, then LoadFromSavedData lets values saved under the item's key replace them.
	/// Each setter stores a value only when it changed, keeping it in the field and saving it
	/// through GDEDataManager.
	/// </summary>
	public class GDEAchievementListData : IGDEData
	{
		/// <summary>
		/// Leaves the key empty, so a setter used before loading writes keys such as "_name".
		/// </summary>
		public GDEAchievementListData()
		{
			_key = string.Empty;
		}
		
		public GDEAchievementListData(string key)
		{
			_key = key;
		}
		
		#region Keys
		
		/// <summary>
		/// Each name is both the field's entry in the loaded dictionary and the suffix of its saved
		/// key.
		/// </summary>
		private static string nameKey = "name";
		private static string descriptionKey = "description";
		private static string conditionDescriptionKey = "conditionDescription";
		private static string typeKey = "type";
		private static string valueTypeKey = "valueType";
		private static string conditionValueKey = "conditionValue";
		private static string awardCoinsKey = "awardCoins";
		
		#endregion
		
		#region Members
		
		private string _name;
		public string name
		{
			get
			{
				return _name;
			}
			set
			{
				
				if (_name != value)
				{
					_name = value;
					// For key "Achievement1" the saved key is "Achievement1_name"; the other
					// setters build theirs the same way.
					GDEDataManager.SetString(_key + "_" + nameKey, _name);
				}
			}
		}
		
		private string _description;
		public string description
		{
			get
			{
				return _description;
			}
			set
			{
				
				if (_description != value)
				{
					_description = value;
					GDEDataManager.SetString(_key + "_" + descriptionKey, _description);
				}
			}
		}
		
		private string _conditionDescription;
		public string conditionDescription
		{
			get
			{
				return _conditionDescription;
			}
			set
			{
				
				if (_conditionDescription != value)
				{
					_conditionDescription = value;
					GDEDataManager.SetString(_key + "_" + conditionDescriptionKey, _conditionDescription);
				}
			}
		}
		
		private string _type;
		public string type
		{
			get
			{
				return _type;
			}
			set
			{
				
				if (_type != value)
				{
					_type = value;
					GDEDataManager.SetString(_key + "_" + typeKey, _type);
				}
			}
		}
		
		private string _valueType;
		public string valueType
		{
			get
			{
				return _valueType;
			}
			set
			{
				
				if (_valueType != value)
				{
					_valueType = value;
					GDEDataManager.SetString(_key + "_" + valueTypeKey, _valueType);
				}
			}
		}
		
		private float _conditionValue;
		public float conditionValue
		{
			get
			{
				return _conditionValue;
			}
			set
			{
				
				// An exact float comparison: any change, however small, is saved.
				if (_conditionValue != value)
				{
					_conditionValue = value;
					GDEDataManager.SetFloat(_key + "_" + conditionValueKey, _conditionValue);
				}
			}
		}
		
		private int _awardCoins;
		public int awardCoins
		{
			get
			{
				return _awardCoins;
			}
			set
			{
				
				if (_awardCoins != value)
				{
					_awardCoins = value;
					GDEDataManager.SetInt(_key + "_" + awardCoinsKey, _awardCoins);
				}
			}
		}
		
		#endregion
		
		#region Load
		
		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			// A null dictionary leaves the fields as they are and only reads saved values.
			if (dict == null)
			{
				LoadFromSavedData(dataKey);
				return;
			}
			// Reads go straight into the backing fields and bypass the setters, so nothing is
			// saved while loading.
			dict.TryGetString(nameKey, out _name);
			dict.TryGetString(descriptionKey, out _description);
			dict.TryGetString(conditionDescriptionKey, out _conditionDescription);
			dict.TryGetString(typeKey, out _type);
			dict.TryGetString(valueTypeKey, out _valueType);
			dict.TryGetFloat(conditionValueKey, out _conditionValue);
			dict.TryGetInt(awardCoinsKey, out _awardCoins);
			
			// Runs after the dictionary reads so that saved values win over the loaded ones.
			LoadFromSavedData(dataKey);
		}
		
		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;
			// The current field is passed as the fallback, so a value with nothing saved keeps
			// what LoadFromDict or an earlier load left there.
			_name = GDEDataManager.GetString(_key + "_" + nameKey, _name);
			_description = GDEDataManager.GetString(_key + "_" + descriptionKey, _description);
			_conditionDescription = GDEDataManager.GetString(_key + "_" + conditionDescriptionKey, _conditionDescription);
			_type = GDEDataManager.GetString(_key + "_" + typeKey, _type);
			_valueType = GDEDataManager.GetString(_key + "_" + valueTypeKey, _valueType);
			_conditionValue = GDEDataManager.GetFloat(_key + "_" + conditionValueKey, _conditionValue);
			_awardCoins = GDEDataManager.GetInt(_key + "_" + awardCoinsKey, _awardCoins);
		}
		
		#endregion
	}
}
#endregion
