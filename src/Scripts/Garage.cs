/*
 * Runs the garage screen, where the player picks a car, looks at it, changes its wheels and body
 * color, unlocks it and buys upgrades. Start turns every car in racerList into a parked display
 * model with no physics and then shows the saved car through ToggleRacer. Clicks on tk2d UI items
 * arrive in OnButtonClick, OnLockButtonClick or UpgradeClickCoinCheck. A GarageState value picks
 * the camera pose, which HOTween reaches by tweening the rotation of garageCameraParent and the
 * local pose of garageCamera toward a reference transform for each state. Update handles
 * drag-to-orbit and pinch or scroll zoom only in the Detail state, and it rescales the
 * customization buttons on every frame. A purchase goes from a coin check, through a confirmation
 * dialog, to a payment call, and each change to a car's performance record is saved through
 * DataConfigure.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

public class Garage : MonoBehaviour {

	/// <summary>
	/// Picks which camera pose and which input handling apply. Update reads it for Detail,
	/// OnButtonClick reads it for the detail and back buttons, and the custom methods switch
	/// between Overview and their own value.
	/// </summary>
	public GarageState currentState;

	public Camera UICamera;

	public DataConfigure dataConfigure;

	/// <summary>
	/// Cars shown in the garage. Every per-car adjust list below is indexed by the same position,
	/// so each list needs one entry per car.
	/// </summary>
	public List<Racer> racerList;

	public LockedItem racerLock;

	/// <summary>
	/// Index into racerList of the car on display. Start sets it to -1 just before the first
	/// ToggleRacer so that call counts as a change of car.
	/// </summary>
	public int currentRacerIndex;

	/// <summary>
	/// garageCamera sits at a local offset under garageCameraParent, and the parent's rotation
	/// orbits it around the car; every state tweens these two transforms.
	/// </summary>
	public Transform garageCamera;
	public Transform garageCameraParent;

	/// <summary>
	/// True while a tween on garageCameraParent is running; its OnPlay and OnComplete callbacks set
	/// and clear it. It blocks drag rotation and blocks entering Detail during a camera move.
	/// </summary>
	public bool tweeningGarageCameraParent = false;
	
	public Transform gameCoinTransform;

	/// <summary>
	/// Local position of the coin display captured in Start. ToggleUI either returns the display to
	/// it or offsets from it.
	/// </summary>
	Vector3 gameCoinPosition;

	public Vector3 currentGarageCameraRotation;

	public Vector3 garageCameraTargerForward;

	public Vector3 garageCameraTargerPosition;

	public float garageCameraMoveSpeed = 1;

	public float garageCameraRotationSpeed = 10;

	/// <summary>
	/// Scratch transform created in Start. Overview uses it to work out a pulled-back camera
	/// position in the overview camera's parent space.
	/// </summary>
	Transform tempGarageCameraTransform;

	public bool loopItems = true;
	
	public int max= int.MaxValue;

	/// <summary>
	/// Delay in seconds, passed to Invoke, before the customization sound plays after a purchase.
	/// </summary>
	public float customSoundDelayTime = 0.3f;

	#region Overview state
	public Transform overviewCameraParent;

	public Transform overviewCamera;

	public Transform overviewCustomFocus;

	/// <summary>
	/// Distance in world units, per car and indexed by currentRacerIndex, that the overview pose is
	/// pulled back along its forward axis.
	/// </summary>
	public List<float> overviewCameraDistanceAdjust = new List<float>();

	/// <summary>
	/// Pitch in degrees, per car, added around the x axis to the overview camera's rotation.
	/// </summary>
	public List<float> overviewCameraRotationAdjust = new List<float>();

	public float overviewMoveDurationTime = 0.5f;
	#endregion

	#region Detail state
	
	public Vector2 distanceLimitVector;
	
	public bool inTouch;

	public Vector3 prePosition1;
	
	public Vector3 prePosition2;
	
	public Vector3 currentPosition1;
	
	public Vector3 currentPosition2;

	/// <summary>
	/// Pitch bounds in degrees for dragging in Detail: x is the lower bound, which is negative, and
	/// y is the upper bound.
	/// </summary>
	public Vector2 detailCameraRotationLimit;
	
	public Vector3 detailCameraCurrentPosition;
	
	public bool detailTouch;

	public tk2dUIItem detailButton;

	public bool detailClick;

	/// <summary>
	/// Accumulated drag length, in UI camera world units, beyond which a press counts as a drag
	/// rather than a tap that leaves Detail.
	/// </summary>
	public float clickMoveMinDistance = 10;

	public Vector3 clickMoveDistanceVector;

	public float doubleClickMinInterval = 0.5f;

	public float currentClickInterval = 1;
	
	/// <summary>
	/// Drag distance is converted to degrees by multiplying by 360 divided by this value. At 0.28,
	/// a drag of 0.01 world units turns the view about 12.9 degrees.
	/// </summary>
	public float detailCameraRotationScale = 0.28f;
	
	public Transform detailCameraParent;
	
	public Transform detailCamera;

	public float detailCameraDistance;

	/// <summary>
	/// Range for detailCameraDistance. Detail starts at the midpoint of this range, and
	/// ScrollDistance clamps to it.
	/// </summary>
	public Vector2 detailCameraDistanceLimit;
	
	public float mouseScrollValue;
	
	public float mouseScrollSensitivity;

	public Transform detailCustomFocus;

	public float detailMoveDurationTime = 0.5f;
	#endregion

	#region Racer
	/// <summary>
	/// x is the local X of the racer select buttons when shown, and y is their local X when hidden.
	/// The previous button uses the negated value.
	/// </summary>
	public Vector2 toggleRacerIndexButtonPosition;

	public int racerSelectSpriteEnableId;

	public int racerSelectSpriteDisableId;

	public float racerShowHeigh;

	public bool hideShadow;

	public float racerMoveDurationTime = 0.5f;

	public float racerMoveDurationTimeDelay = 0.5f;

	public float racerMoveDistance = 15;

	public float racerLockMoveDistance = 5;
	
	/// <summary>
	/// Local Y at which a car is parked while it is not on display. Start sets it, and so does the
	/// end of a slide-out.
	/// </summary>
	public float racerHideHeigh = -100;
	
	public float racerHideFadeSpeed = 30;

	public float racerShowFadeSpeed = 5;

	public float rotationSpeed = 10;

	public tk2dUIItem racerSelectPreButton;

	public tk2dSprite racerSelectPreButtonSprite;
	
	public tk2dUITweenItem racerSelectPreTweenItem;
	
	public tk2dUIItem racerSelectNextButton;

	public tk2dSprite racerSelectNextButtonSprite;
	
	public tk2dUITweenItem racerSelectNextTweenItem;

	/// <summary>
	/// Y rotation given to each car as it is shown, so cars shown one after another face the same
	/// way.
	/// </summary>
	[NonSerialized]
	public Vector3 currentRacerLocalRotation;
	#endregion

	#region wheelCustom state
	public Transform wheelAndColorCustomListMenu;

	/// <summary>
	/// x and y are the custom list menu's local Y when shown and when hidden. The upgrade menu uses
	/// the negated values, and the coin display shifts by their difference.
	/// </summary>
	public Vector2 toggleCustomListMenuPosition;

	public PropertyAccessor[] wheels;

	public Transform AudiRacerMeshCollider;

	public Transform[] preRacerWheelBrakes1;

	public Transform[] nextRacerWheelBrakes1;

	public Transform[] preRacerWheelBrakes2;

	public Transform[] nextRacerWheelBrakes2;

	public int[] racerWheelBrakeTypeIndex;

	public Transform wheelCustomCameraParent;

	public Transform wheelCustomCamera;

	public float wheelCustomCameraDistance;

	public Transform wheelCustomCameraFocus;

	public int wheelFocusIndex = 0;

	public List<float> wheelCustomCameraDistanceAdjust = new List<float>();

	public List<float> wheelCustomCameraRotationAdjust = new List<float>();

	public float wheelCustomMoveDurationTime = 0.5f;

	public float wheelScaleDurationTime = 0.5f;

	public float wheellistMoveDurationTime = 1;

	public float wheelButtonInterval = 0.6f;
	
	public tk2dUIItem wheelCustomButton;

	Vector3 wheelCustomButtonPosition;

	public Transform wheelCustomTransform;
	
	/// <summary>
	/// x is the wheel list's local X when hidden, and y is its local X when shown.
	/// </summary>
	public Vector2 wheelListTransformPosition;

	public List<tk2dUIItem> wheelButtons;

	public List<LockedItem> wheelLockItems;

	public int currentWheelIndex;
	#endregion

	#region bodyColorCustom state
	public Transform bodyColorCustomCameraParent;

	public Transform bodyColorCustomCamera;
	
	public float bodyColorCustomCameraDistance;

	public Transform bodyColorCustomFocus;

	public List<float> bodyColorCustomCameraDistanceAdjust = new List<float>();

	public List<float> bodyColorCustomCameraRotationAdjust = new List<float>();

	public float bodyColorCustomMoveDurationTime = 0.5f;

	public float bodyColorScaleDurationTime = 0.5f;

	public float bodyColorlistMoveDurationTime = 1;

	public float bodyColorButtonInterval = 0.6f;

	public tk2dUIItem bodyColorCustomButton;

	Vector3 bodyColorCustomButtonPosition;

	public Transform bodyColorCustomTransform;
	
	/// <summary>
	/// x is the body color list's local X when hidden, and also where the wheel list starts when it
	/// opens. y is the body color list's local X when shown.
	/// </summary>
	public Vector2 bodyColorListTransformPosition;

	public tk2dSprite[] bodyColors;
	
	public List<tk2dUIItem> bodyColorButtons;
	
	public List<LockedItem> bodyColorLockItems;
	
	public int currentBodyColorIndex;
	#endregion

	#region listScale

	/// <summary>
	/// Only x and y are read. Buttons left of x are left alone, buttons between x and y shrink, and
	/// buttons at or right of y grow back to full size.
	/// </summary>
	public Vector3 customListScalePosition;

	public float listScaleSpeed = 1;

	#endregion

	public tk2dUIItem playButton;

	public tk2dUIItem backButton;

	#region upgradeList
	public Transform upgradeListMenu;
	
	public UpgradeItem engineUpgrade;

	public UpgradeItem brakeUpgrade;

	public UpgradeItem handlingUpgrade;

	public UpgradeItem frameUpgrade;
	#endregion

	public tk2dUIItem moreGamesButton;

	public tk2dUIItem removeAdsButton;

	/// <summary>
	/// True while a custom list is opening or closing. It is set from CustomButtonEnable(false) and
	/// cleared when that tween's completion callback runs.
	/// </summary>
	public bool customListTweening = false;

	/// <summary>
	/// Subscribes every button handler, caches starting positions and readies each car before
	/// showing the saved one.
	/// </summary>
	void Start () {
		this.dataConfigure = DataConfigure.Singleton();
		for(int i = 0; i < bodyColorButtons.Count; ++i)
		{
			bodyColorButtons[i].OnClickUIItem += OnButtonClick;
		}
		// This loop counts to bodyColorButtons.Count but indexes bodyColorLockItems, so the lock
		// list must be at least that long.
		for(int i = 0; i < bodyColorButtons.Count; ++i)
		{
			bodyColorLockItems[i].lockButton.OnClickUIItem += OnLockButtonClick;
		}
		bodyColorCustomButton.OnClickUIItem += OnButtonClick;
		for(int i = 0; i < wheelButtons.Count; ++i)
		{
			wheelButtons[i].OnClickUIItem += OnButtonClick;
		}
		for(int i = 0; i < wheelLockItems.Count; ++i)
		{
			wheelLockItems[i].lockButton.OnClickUIItem += OnLockButtonClick;
		}
		wheelCustomButton.OnClickUIItem += OnButtonClick;
		racerLock.lockButton.OnClickUIItem += OnLockButtonClick;
		racerSelectPreButton.OnClickUIItem += OnButtonClick;
		racerSelectNextButton.OnClickUIItem += OnButtonClick;
		playButton.OnClickUIItem += OnButtonClick;
		backButton.OnClickUIItem += OnButtonClick;
		detailButton.OnClickUIItem += OnButtonClick;
		moreGamesButton.OnClickUIItem += OnButtonClick;
		removeAdsButton.OnClickUIItem += OnButtonClick;
		// Upgrade clicks start at the coin check, which passes through OnUpgradeButtonClick and
		// UpgradeClick to the upgrade method for each stat.
		engineUpgrade.upgradeButton.OnClickUIItem += this.UpgradeClickCoinCheck;
		brakeUpgrade.upgradeButton.OnClickUIItem += this.UpgradeClickCoinCheck;
		handlingUpgrade.upgradeButton.OnClickUIItem += this.UpgradeClickCoinCheck;
		frameUpgrade.upgradeButton.OnClickUIItem += this.UpgradeClickCoinCheck;
		// Cached so ToggleBodyColorList can move the body color button into the wheel button's
		// place and later return it to its own place.
		wheelCustomButtonPosition = wheelCustomButton.MyTransform.localPosition;
		bodyColorCustomButtonPosition = bodyColorCustomButton.MyTransform.localPosition;
		tempGarageCameraTransform = new GameObject("tempGarageCameraTransform").transform;
		// Each car becomes a still display model. Its loaded data is applied to its look, its
		// lights and brake lights are set, its rigidbody is made kinematic and its colliders are
		// turned off. It is then parked at the hide height, to the side, until ToggleRacer brings
		// it in.
		for(int i =0; i < racerList.Count; ++i)
		{
			dataConfigure.LoadPerformanceData(ref racerList[i].performance);
			racerList[i].appearanceRefit.Refit(racerList[i].performance, 0, 0);
			racerList[i].warningLishtState = true;
			racerList[i].ToggleWarningLights(false);
			racerList[i].enabled = false;
			for(int j = 0; j < racerList[i].skidWheels.Length; ++j)
			{
				racerList[i].skidWheels[j].enabled = false;
			}
			racerList[i].SetLampState(0);
			racerList[i].brakeLightFlag = true;
			racerList[i].Brake(false);
			if(hideShadow)
			{
				racerList[i].shadowSprite.gameObject.SetActive(false);
			}
			racerList[i].MyRigidbody.isKinematic = true;
			racerList[i].racerBoxCollider.enabled = false;
			racerList[i].racerBoxTrigger.enabled = false;
			racerList[i].YLocalPosition = racerHideHeigh;
			racerList[i].XLocalPosition = -racerMoveDistance;
		}
		gameCoinPosition = gameCoinTransform.localPosition;
		// Overview reads the per-car adjust lists using whatever currentRacerIndex holds at this
		// point, before the reset that follows.
		Overview();
		// Reset so ToggleRacer treats the saved index as a new car and plays its slide-in.
		currentRacerIndex = -1;
		ToggleRacer(dataConfigure.currentRacerIndex, true);
		dataConfigure.PlayMusic("BgMusicGarage", 0);
		dataConfigure.FadeBgMusic(ConstDataConfigure.musicValue);

		// When the stored counter is above 10, the rate menu is shown once and the counter is set
		// back to 0.
		if(PlayerPrefs.GetInt("shownextratebox") > 10)
		{
			dataConfigure.ShowRateMenu();
			PlayerPrefs.SetInt("shownextratebox", 0);
		}
	}

	/// <summary>
	/// Records the press point, in UI camera world space, as the drag origin and starts drag
	/// rotation. EndRotation only stops the drag and ignores its position argument.
	/// </summary>
	public void BeginRotation(Vector2 touchPosition)
	{
		prePosition1 = UICamera.ScreenToWorldPoint(touchPosition);
		inTouch = true;
	}
	public void EndRotation(Vector2 touchPosition)
	{
		inTouch = false;
	}
	/// <summary>
	/// Handles Detail input first. Button scaling and collider tracking then run in every state.
	/// </summary>
	void Update()
	{
		if(currentState == GarageState.Detail)
		{
			// Path for one finger or the mouse. A fresh press starts a tap candidate whose
			// accumulated movement is measured from zero.
			if(Input.touchCount <= 1)
			{
				if(Input.GetMouseButtonDown(0))
				{
					detailClick = true;
					clickMoveDistanceVector  = Vector3.zero;
					this.BeginRotation(Input.mousePosition);
					racerList[currentRacerIndex].SetLensFlareFadeSpeed(racerShowFadeSpeed);
				}
				else if(Input.GetMouseButton(0))
				{
					if(!inTouch)
					{
						clickMoveDistanceVector  = Vector3.zero;
						this.BeginRotation(Input.mousePosition);
					}
				}
				// Camera input is ignored while garageCameraParent is tweening. The else branch
				// also cancels the tap, so a release during the tween does not leave Detail.
				if(!tweeningGarageCameraParent)
				{
					if(inTouch)
					{
						detailCameraCurrentPosition = garageCameraParent.localEulerAngles;
						currentPosition1 = UICamera.ScreenToWorldPoint(Input.mousePosition);
						// Horizontal movement adds yaw. Vertical movement, negated, gives the
						// pitch change that the clamp below checks.
						float delta = currentPosition1.x - prePosition1.x;
						detailCameraCurrentPosition.y += delta * (360f / detailCameraRotationScale);
						delta = -(currentPosition1.y - prePosition1.y) * (360f / detailCameraRotationScale);
						// Euler x read back from localEulerAngles lies in 0 to 360, so a negative
						// pitch shows up above 180. With limits (-10, 60), 50 + 15 = 65 clamps to
						// 60, and 355 + 70 = 425 reaches 60 + 360 and also clamps to 60. Going
						// down, 355 - 10 = 345 is at most 350 and above 180, so it becomes -10,
						// the same angle as 350.
						if(delta > 0)
						{
							if(detailCameraCurrentPosition.x + delta >= detailCameraRotationLimit.y && detailCameraCurrentPosition.x + delta < 180 || detailCameraCurrentPosition.x + delta >= detailCameraRotationLimit.y + 360 && detailCameraCurrentPosition.x + delta > 360)
							{
								detailCameraCurrentPosition.x = detailCameraRotationLimit.y;
							}
							else
							{
								detailCameraCurrentPosition.x += delta;
							}
						}
						else if(detailCameraCurrentPosition.x + delta < 0 && detailCameraCurrentPosition.x + delta <= detailCameraRotationLimit.x)
						{
							detailCameraCurrentPosition.x = detailCameraRotationLimit.x;
						}
						else if(detailCameraCurrentPosition.x + delta > 0 && detailCameraCurrentPosition.x + delta <= detailCameraRotationLimit.x + 360 && detailCameraCurrentPosition.x + delta > 180)
						{
							detailCameraCurrentPosition.x = detailCameraRotationLimit.x;
						}
						else
						{
							detailCameraCurrentPosition.x += delta;
						}
						garageCameraParent.localRotation = Quaternion.Euler(detailCameraCurrentPosition);
						// The sign of rotationSpeed follows the last horizontal drag, so the idle
						// spin continues in the direction the user dragged.
						if(currentPosition1.x > prePosition1.x)
						{
							rotationSpeed = Mathf.Abs(rotationSpeed);
						}
						else if(currentPosition1.x < prePosition1.x)
						{
							rotationSpeed = -Mathf.Abs(rotationSpeed);
						}
						// Drag movement accumulates over the press. Once its length passes
						// clickMoveMinDistance, the release no longer counts as a tap.
						clickMoveDistanceVector += (currentPosition1 - prePosition1);
						if(clickMoveDistanceVector.magnitude > clickMoveMinDistance)
						{
							detailClick = false;
						}
						prePosition1 = currentPosition1;
					}
					else
					{
						// With no drag, the view spins at rotationSpeed degrees per second, with
						// yaw wrapped into 0 to 360.
						detailCameraCurrentPosition = garageCameraParent.localEulerAngles;
						detailCameraCurrentPosition.y += rotationSpeed * Time.deltaTime;
						detailCameraCurrentPosition.y = Mathf.Repeat(detailCameraCurrentPosition.y, 360);
						garageCameraParent.localEulerAngles = detailCameraCurrentPosition;
					}
				}
				else
				{
					detailClick = false;
				}

				// Releasing after a tap returns to Overview. Releasing after a drag only ends the
				// rotation.
				if(Input.GetMouseButtonUp(0))
				{
					if(detailClick)
					{
						Overview();
					}
					this.EndRotation(Input.mousePosition);
				}
				// Because of the negation, a positive scroll value reduces the camera distance,
				// scaled by mouseScrollSensitivity.
				mouseScrollValue = Input.GetAxis("Mouse ScrollWheel");
				if(!ConstDataConfigure.FloatEquleZero(mouseScrollValue))
				{
					ScrollDistance(-mouseScrollValue * mouseScrollSensitivity);
				}
			}
			else
			{
				// Two or more touches: only the first two are read, as a pinch, and any pending
				// tap is cancelled.
				detailClick = false;
				Touch touchZero = Input.GetTouch(0);
				Touch touchOne = Input.GetTouch(1);
				if(touchZero.phase == TouchPhase.Began || touchOne.phase == TouchPhase.Began)
				{
					// When a finger lands, both points become the new baseline and single-finger
					// rotation stops.
					prePosition1 = UICamera.ScreenToWorldPoint(touchZero.position);
					prePosition2 = UICamera.ScreenToWorldPoint(touchOne.position);
					this.EndRotation(touchZero.position);
				}
				if(touchZero.phase == TouchPhase.Moved || touchOne.phase == TouchPhase.Moved)
				{
					currentPosition1 = UICamera.ScreenToWorldPoint(touchZero.position);
					currentPosition2 = UICamera.ScreenToWorldPoint(touchOne.position);
					// Half the change in finger separation, negated, is added to the distance.
					// Separation growing from 2 to 3 units moves the camera 0.5 units closer.
					ScrollDistance(((currentPosition1 - currentPosition2).magnitude - (prePosition1 - prePosition2).magnitude) * -0.5f);
						prePosition1 = currentPosition1;
						prePosition2 = currentPosition2;
				}
			}
			// Counts up until it reaches doubleClickMinInterval; Detail starts it at that value.
			if(currentClickInterval < doubleClickMinInterval)
			{
				currentClickInterval += Time.deltaTime;
			}
		}
		FreshCustomListItemsScale();
		if(!loopItems)
		{
			TogleRacerSelectButtonScale();
		}
		// For car indices 8 to 10, the shared mesh collider follows the first body renderer of car
		// 9 in position and rotation.
		if(currentRacerIndex == 8 || currentRacerIndex == 9 || currentRacerIndex == 10)
		{
			AudiRacerMeshCollider.position = racerList[9].appearanceRefit.bodyRenders[0].gameObject.transform.position;
			AudiRacerMeshCollider.rotation = racerList[9].appearanceRefit.bodyRenders[0].gameObject.transform.rotation;
		}
	}

	/// <summary>
	/// Scales each customization button according to its X position relative to
	/// customListScalePosition, four times faster in Overview.
	/// </summary>
	public void FreshCustomListItemsScale()
	{
		float speed = listScaleSpeed;
		if(currentState == GarageState.Overview)
		{
			speed *= 4;
		}
		// Wheel buttons use MoveTowards, a fixed step that reaches its target exactly. Body color
		// buttons further down use Lerp by speed times deltaTime, which closes a fraction of the
		// remaining gap each frame.
		for(int i = 0; i < wheelButtons.Count; ++i)
		{
			if(wheelButtons[i].XPosition < customListScalePosition.x)
			{
				continue;
			}
			else
			{
				if(wheelButtons[i].XPosition < customListScalePosition.y)
				{
					wheelButtons[i].MyTransform.localScale = Vector3.MoveTowards(wheelButtons[i].MyTransform.localScale, Vector3.zero, speed * Time.deltaTime);
				}
				else
				{
					wheelButtons[i].MyTransform.localScale = Vector3.MoveTowards(wheelButtons[i].MyTransform.localScale, Vector3.one, speed * Time.deltaTime);
				}
			}
		}
		for(int i = 0; i < bodyColorButtons.Count; ++i)
		{
			if(bodyColorButtons[i].XPosition < customListScalePosition.x)
			{
				continue;
			}
			else
			{
				if(bodyColorButtons[i].XPosition < customListScalePosition.y)
				{
					bodyColorButtons[i].MyTransform.localScale = Vector3.Lerp(bodyColorButtons[i].MyTransform.localScale, Vector3.zero, speed * Time.deltaTime);
				}
				else
				{
					bodyColorButtons[i].MyTransform.localScale = Vector3.Lerp(bodyColorButtons[i].MyTransform.localScale, Vector3.one, speed * Time.deltaTime);
				}
			}
		}
	}

	#region Detail function
	/// <summary>
	/// Adds the change, clamps the result to the limits and places garageCamera along
	/// detailCamera's local direction at that distance. With limits 3 to 8, a distance of 7.5 and a
	/// change of 1 gives 8.
	/// </summary>
	public void ScrollDistance(float detalValue)
	{
		detailCameraDistance += detalValue;
		detailCameraDistance = Mathf.Clamp(detailCameraDistance, detailCameraDistanceLimit.x, detailCameraDistanceLimit.y);
		garageCamera.localPosition = detailCamera.localPosition.normalized * detailCameraDistance;
	}
	#endregion

	#region Custom function
	/// <summary>
	/// Spaces the buttons evenly from zero. With an interval of 0.6, the fourth button sits at 1.8.
	/// </summary>
	public void SetBodyColorButtonsPosition()
	{
		for(int i = 0; i < bodyColorButtons.Count; ++i)
		{
			bodyColorButtons[i].XLocalPosition = i * bodyColorButtonInterval;
		}
	}
	
	/// <summary>
	/// Same even spacing for the wheel buttons, using wheelButtonInterval.
	/// </summary>
	public void SetWheelButtonsPosition()
	{
		for(int i = 0; i < wheelButtons.Count; ++i)
		{
			wheelButtons[i].XLocalPosition = i * wheelButtonInterval;
		}
	}

	/// <summary>
	/// Routes every ordinary button click. Both index lookups run first and return -1 for an item
	/// that is not one of the list buttons, and the first matching branch wins.
	/// </summary>
	public void OnButtonClick(tk2dUIItem evt)
	{
		int bodyColorButtonClickWithoutLockButton = IsBodyColorButtonClick(evt, false);
		int wheelButtonClickWithoutLockButton = IsWheelButtonClick(evt, false);
		if(evt == racerSelectPreButton)
		{
			OnPreRacer();
		}
		else if(evt == racerSelectNextButton)
		{
			OnNextRacer();
		}
		else if(wheelButtonClickWithoutLockButton != -1)
		{
			ToggleWheel(wheelButtonClickWithoutLockButton, true);
		}
		else if(bodyColorButtonClickWithoutLockButton != -1)
		{
			ToggleBodyColor(bodyColorButtonClickWithoutLockButton, true);
		}
		else if(evt == playButton)
		{
			// Play needs an unlocked car; for a locked car the lock display shakes instead.
			if(racerList[currentRacerIndex].performance.unlock)
			{
				dataConfigure.LoadModesSelectScene();
			}
			else
			{
				racerLock.ShakeScle();
			}
		}
		else if(evt == wheelCustomButton)
		{
			WheelCustom();
		}
		else if(evt == bodyColorCustomButton)
		{
			BodyColorCustom();
		}
		else if(evt == detailButton)
		{
			// Detail is entered only from Overview and only when no camera-parent tween is
			// running.
			if(currentState == GarageState.Overview)
			{
				if(!tweeningGarageCameraParent)
				{
					Detail();
				}
			}
		}
		else if(evt == backButton)
		{
			// From Detail, back returns to Overview. From any other state, including both custom
			// states, it loads the cover scene.
			if(currentState == GarageState.Detail)
			{
				Overview();
			}
			else
			{
				dataConfigure.LoadCoverScene();
			}
		}
		else if(evt == moreGamesButton)
		{
			dataConfigure.MoreGames();
		}
		else if(evt == removeAdsButton)
		{
			dataConfigure.ShowStore(null);
		}
	}
	#endregion

	#region UI group
	/// <summary>
	/// Toggles the user interface.
	/// </summary>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	public void ToggleUI(bool flag, bool viewDetial = true, bool customFlag = false)
	{
		// Shows the UI groups when flag is true and hides them otherwise, using tweens that last
		// the shorter of the overview and detail durations. viewDetial selects the upgrade menu
		// and coin display, viewDetial or customFlag selects the racer select buttons, and a false
		// customFlag selects the custom list menu. The detail button is enabled to match flag.
		float duration = Mathf.Min(overviewMoveDurationTime, detailMoveDurationTime);
		detailButton.enabled = flag;
		if(flag)
		{
			if(viewDetial)
			{
				// Each group's running tween is killed before a new one starts, so repeated calls
				// do not compete over the same property.
				Vector3 localPosition = upgradeListMenu.localPosition;
				localPosition.y = -toggleCustomListMenuPosition.x;
				HOTween.Kill(upgradeListMenu);
				HOTween.To(upgradeListMenu, duration, new TweenParms().Prop("localPosition", localPosition));

				localPosition = gameCoinPosition ;
				HOTween.Kill(gameCoinTransform);
				HOTween.To(gameCoinTransform, duration, new TweenParms().Prop("localPosition", localPosition));
			}
			if(viewDetial || customFlag)
			{
				Vector3 racerSelectLocalPosition = racerSelectNextButton.MyTransform.localPosition;
				racerSelectLocalPosition.x = toggleRacerIndexButtonPosition.x;
				HOTween.Kill(racerSelectNextButton.MyTransform);
				HOTween.To(racerSelectNextButton.MyTransform, duration, new TweenParms().Prop("localPosition", racerSelectLocalPosition));

				racerSelectLocalPosition = racerSelectPreButton.MyTransform.localPosition;
				racerSelectLocalPosition.x = -toggleRacerIndexButtonPosition.x;
				HOTween.Kill(racerSelectPreButton.MyTransform);
				HOTween.To(racerSelectPreButton.MyTransform, duration, new TweenParms().Prop("localPosition", racerSelectLocalPosition));
			}

			if(!customFlag)
			{
				Vector3 customListMenuLocalPosition = wheelAndColorCustomListMenu.localPosition;
				customListMenuLocalPosition.y = toggleCustomListMenuPosition.x;
				HOTween.Kill(wheelAndColorCustomListMenu);
				HOTween.To(wheelAndColorCustomListMenu, duration, new TweenParms().Prop("localPosition", customListMenuLocalPosition));
			}
		}
		else
		{
			if(viewDetial)
			{
				Vector3 localPosition = upgradeListMenu.localPosition;
				localPosition.y = -toggleCustomListMenuPosition.y;
				HOTween.Kill(upgradeListMenu);
				HOTween.To(upgradeListMenu, duration, new TweenParms().Prop("localPosition", localPosition));

				localPosition = gameCoinPosition ;
				// When hidden, the coin display moves by the hidden offset minus the shown offset.
				// With x at 0 and y at -3, it drops 3 units below its cached place.
				localPosition.y = localPosition.y + toggleCustomListMenuPosition.y - toggleCustomListMenuPosition.x;
				HOTween.Kill(gameCoinTransform);
				HOTween.To(gameCoinTransform, duration, new TweenParms().Prop("localPosition", localPosition));
			}
			if(viewDetial || customFlag)
			{
				Vector3 racerSelectLocalPosition = racerSelectNextButton.MyTransform.localPosition;
				racerSelectLocalPosition.x = toggleRacerIndexButtonPosition.y;
				HOTween.Kill(racerSelectNextButton.MyTransform);
				HOTween.To(racerSelectNextButton.MyTransform, duration, new TweenParms().Prop("localPosition", racerSelectLocalPosition));

				racerSelectLocalPosition = racerSelectPreButton.MyTransform.localPosition;
				racerSelectLocalPosition.x = -toggleRacerIndexButtonPosition.y;
				HOTween.Kill(racerSelectPreButton.MyTransform);
				HOTween.To(racerSelectPreButton.MyTransform, duration, new TweenParms().Prop("localPosition", racerSelectLocalPosition));
			}
			if(!customFlag)
			{		
				Vector3 customListMenuLocalPosition = wheelAndColorCustomListMenu.localPosition;
				customListMenuLocalPosition.y = toggleCustomListMenuPosition.y;
				HOTween.Kill(wheelAndColorCustomListMenu);
				HOTween.To(wheelAndColorCustomListMenu, duration, new TweenParms().Prop("localPosition", customListMenuLocalPosition));
			}
		}

	}

	/// <summary>
	/// Coming from Detail, every group is shown. From any other state, only the racer select
	/// buttons are shown, and the upgrade, coin and custom list menus stay as they are.
	/// </summary>
	public void Overview()
	{
		if(currentState == GarageState.Detail)
		{
			ToggleUI(true);
		}
		else
		{
			ToggleUI(true, false, true);
		}
		currentState = GarageState.Overview;
		// Running camera tweens are killed first so that two states never tween the same transform
		// at once.
		HOTween.Kill(garageCameraParent);
		HOTween.Kill(garageCamera);
		// The scratch transform copies the overview camera's local pose under the same parent,
		// then moves back along its forward axis by this car's adjust. With an adjust of 2, it
		// ends up 2 world units further back, and its local position becomes the tween target.
		tempGarageCameraTransform.parent = overviewCamera.parent;
		tempGarageCameraTransform.localPosition = overviewCamera.localPosition;
		tempGarageCameraTransform.localRotation = overviewCamera.localRotation;
		tempGarageCameraTransform.localScale = overviewCamera.localScale;
		tempGarageCameraTransform.position = overviewCamera.position - overviewCameraDistanceAdjust[currentRacerIndex] * overviewCamera.forward;
		// Only the parent tween sets tweeningGarageCameraParent, through OnPlay and OnComplete.
		HOTween.To(garageCameraParent, overviewMoveDurationTime, new TweenParms().Prop("localRotation", overviewCameraParent.localRotation).OnPlay(BeginTweenGarageCameraParent).OnComplete(EndTweenGarageCameraParent));
		// This car's pitch adjust is added to the overview camera's Euler x, so an adjust of 5
		// tilts the view 5 more degrees.
		HOTween.To(garageCamera, overviewMoveDurationTime, new TweenParms().Prop("localPosition", tempGarageCameraTransform.localPosition).Prop("localRotation", Quaternion.Euler(overviewCamera.localRotation.eulerAngles + overviewCameraRotationAdjust[currentRacerIndex]  * Vector3.right)));
	}

	public void BeginTweenGarageCameraParent()
	{
		tweeningGarageCameraParent = true;
	}

	public void EndTweenGarageCameraParent()
	{
		tweeningGarageCameraParent = false;
	}

	/// <summary>
	/// Resets the tap state, turns on the car's lens flare, forces a positive spin and hides the UI
	/// before moving the camera.
	/// </summary>
	public void Detail()
	{
		currentState = GarageState.Detail;
		currentClickInterval = doubleClickMinInterval;
		detailClick = false;
		racerList[currentRacerIndex].ToggleLensFlare(true);
		rotationSpeed = Mathf.Abs (rotationSpeed);
		ToggleUI(false);
		detailCamera.forward = detailCustomFocus.position - detailCamera.position;
		HOTween.Kill(garageCameraParent);
		HOTween.Kill(garageCamera);
		// The focus point sits above the car's root by a tenth of the box collider's top. A size.y
		// of 1.4 and a center.y of 0.6 give 0.2 units.
		detailCustomFocus.position = racerList[currentRacerIndex].MyTransform.position + (racerList[currentRacerIndex].racerBoxCollider.size.y + racerList[currentRacerIndex].racerBoxCollider.center.y) * 0.1f * Vector3.up;
		// Starts midway between the distance limits, inside the range that ScrollDistance later
		// clamps to.
		detailCameraDistance = (detailCameraDistanceLimit.x + detailCameraDistanceLimit.y) * 0.5f;
		// detailCamera is aimed at the new focus and moved along its current local direction to
		// that distance; garageCamera then tweens to detailCamera's local pose.
		detailCamera.forward = (detailCustomFocus.position - detailCamera.position).normalized;
		detailCamera.localPosition = detailCamera.localPosition.normalized * detailCameraDistance;
		HOTween.To(garageCameraParent, detailMoveDurationTime, new TweenParms().Prop("localRotation", detailCameraParent.localRotation).OnPlay(BeginTweenGarageCameraParent).OnComplete(EndTweenGarageCameraParent));
		HOTween.To(garageCamera, detailMoveDurationTime, new TweenParms().Prop("localPosition", detailCamera.localPosition).Prop("localRotation", detailCamera.localRotation));
	}

	/// <summary>
	/// From Overview, opens wheel customization. From any other state, it returns to Overview and
	/// closes the wheel list.
	/// </summary>
	public void WheelCustom()
	{
		Debug.Log("WheelCustom");
		if(currentState == GarageState.Overview)
		{
			currentState = GarageState.WheelCustom;
			ToggleWheelList(true);
			HOTween.Kill(garageCameraParent);
			HOTween.Kill(garageCamera);
			HOTween.To(garageCameraParent, wheelCustomMoveDurationTime, new TweenParms().Prop("localRotation", wheelCustomCameraParent.localRotation).OnPlay(BeginTweenGarageCameraParent).OnComplete(EndTweenGarageCameraParent));
			HOTween.To(garageCamera, wheelCustomMoveDurationTime, new TweenParms().Prop("position", wheelCustomCamera.position - wheelCustomCameraDistanceAdjust[currentRacerIndex] * wheelCustomCamera.forward).Prop("localRotation", Quaternion.Euler(wheelCustomCamera.localRotation.eulerAngles + wheelCustomCameraRotationAdjust[currentRacerIndex] * Vector3.right)));
			// With these arguments, only the racer select buttons are hidden and the detail button
			// is disabled.
			ToggleUI(false, false, true);
		}
		else
		{
			Overview();
			ToggleWheelList(false);
		}
	}

	/// <summary>
	/// The custom buttons stay disabled until the last tween completes and calls
	/// CustomButtonEnable.
	/// </summary>
	public void ToggleWheelList(bool showFlag)
	{
		CustomButtonEnable(false);
		if(showFlag)
		{
			// Opening pushes the body color list one unit left, jumps the wheel list to its start
			// X and shrinks the body color button. The wheel list then slides in after that shrink
			// finishes.
			Vector3 currentLocalPosition = bodyColorCustomTransform.localPosition;
			bodyColorCustomTransform.localPosition = currentLocalPosition - Vector3.right;
			currentLocalPosition = wheelCustomTransform.localPosition;
			currentLocalPosition.x = bodyColorListTransformPosition.x;
			wheelCustomTransform.localPosition = currentLocalPosition;
			HOTween.To(bodyColorCustomButton.MyTransform, bodyColorScaleDurationTime, new TweenParms().Prop("localScale", Vector3.zero));
			
			currentLocalPosition.x = wheelListTransformPosition.y;
			HOTween.To(wheelCustomTransform, wheellistMoveDurationTime, new TweenParms().Prop("localPosition", currentLocalPosition).Delay(bodyColorScaleDurationTime).OnComplete(CustomButtonEnable));
		}
		else
		{
			// Closing slides the wheel list out first and grows the body color button back after
			// the list's duration.
			Vector3 currentLocalPosition = wheelCustomTransform.localPosition;
			currentLocalPosition.x = wheelListTransformPosition.x;
			HOTween.To(wheelCustomTransform, wheellistMoveDurationTime, new TweenParms().Prop("localPosition", currentLocalPosition));
			HOTween.To(bodyColorCustomButton.MyTransform, bodyColorScaleDurationTime, new TweenParms().Prop("localScale", Vector3.one).Delay(wheellistMoveDurationTime).OnComplete(CustomButtonEnable));
		}	
	}

	/// <summary>
	/// Mirrors WheelCustom for body colors, using its own camera reference, adjust lists and
	/// duration.
	/// </summary>
	public void BodyColorCustom()
	{
		Debug.Log("BodyColorCustom");
		if(currentState == GarageState.Overview)
		{
			currentState = GarageState.BodyColorCustom;
			ToggleBodyColorList(true);
			ToggleUI(false, false, true);
			HOTween.Kill(garageCameraParent);
			HOTween.Kill(garageCamera);
			HOTween.To(garageCameraParent, bodyColorCustomMoveDurationTime, new TweenParms().Prop("localRotation", bodyColorCustomCameraParent.localRotation).OnPlay(BeginTweenGarageCameraParent).OnComplete(EndTweenGarageCameraParent));
			HOTween.To(garageCamera, bodyColorCustomMoveDurationTime, new TweenParms().Prop("position", bodyColorCustomCamera.position - bodyColorCustomCameraDistanceAdjust[currentRacerIndex] * bodyColorCustomCamera.forward).Prop("localRotation", Quaternion.Euler(bodyColorCustomCamera.localRotation.eulerAngles + bodyColorCustomCameraRotationAdjust[currentRacerIndex] * Vector3.right)));
		}
		else
		{
			Overview();
			ToggleBodyColorList(false);
		}
	}

	/// <summary>
	/// Opening shrinks the wheel button and moves the body color button into the wheel button's
	/// cached place. The list then slides in after the longer of those two durations. Closing
	/// reverses the order, and the body color button returns to its own cached place.
	/// </summary>
	public void ToggleBodyColorList(bool showFlag)
	{
		CustomButtonEnable(false);
		if(showFlag)
		{
			Vector3 currentLocalPosition = wheelCustomTransform.localPosition;
			wheelCustomTransform.localPosition = currentLocalPosition - Vector3.right;
			currentLocalPosition = bodyColorCustomTransform.localPosition;
			currentLocalPosition.x = bodyColorListTransformPosition.x;
			bodyColorCustomTransform.localPosition = currentLocalPosition;
			HOTween.To(wheelCustomButton.MyTransform, wheelScaleDurationTime, new TweenParms().Prop("localScale", Vector3.zero));

			HOTween.To(bodyColorCustomButton.MyTransform, bodyColorScaleDurationTime, new TweenParms().Prop("localPosition", wheelCustomButtonPosition));

			currentLocalPosition.x = bodyColorListTransformPosition.y;
			HOTween.To(bodyColorCustomTransform, bodyColorlistMoveDurationTime, new TweenParms().Prop("localPosition", currentLocalPosition).Delay(Mathf.Max(wheelScaleDurationTime, bodyColorScaleDurationTime)).OnComplete(CustomButtonEnable));
		}
		else
		{
			Vector3 currentLocalPosition = bodyColorCustomTransform.localPosition;
			currentLocalPosition.x = bodyColorListTransformPosition.x;
			HOTween.To(bodyColorCustomTransform, bodyColorlistMoveDurationTime, new TweenParms().Prop("localPosition", currentLocalPosition));

			HOTween.To(wheelCustomButton.MyTransform, wheelScaleDurationTime, new TweenParms().Prop("localScale", Vector3.one).Delay(bodyColorlistMoveDurationTime));

			HOTween.To(bodyColorCustomButton.MyTransform, bodyColorScaleDurationTime, new TweenParms().Prop("localPosition", bodyColorCustomButtonPosition).Delay(bodyColorlistMoveDurationTime).OnComplete(CustomButtonEnable));
		}
	}

	/// <summary>
	/// Parameterless form, so it can be passed as a tween OnComplete callback.
	/// </summary>
	public void CustomButtonEnable()
	{
		CustomButtonEnable(true);
	}

	/// <summary>
	/// The back button is enabled in both cases, and customListTweening is always the inverse of
	/// flag.
	/// </summary>
	public void CustomButtonEnable(bool flag)
	{
		wheelCustomButton.enabled = flag;
		bodyColorCustomButton.enabled = flag;
		backButton.enabled = true;
		customListTweening = !flag;
	}
	
	#endregion
	
	#region Racer group
	/// <summary>
	/// Hides the current car and shows the previous one, wrapping around. Adding Count keeps the
	/// value non-negative, so with 11 cars index 0 goes to 10.
	/// </summary>
	public void OnPreRacer()
	{
		ToggleRacer(currentRacerIndex, false);
		ToggleRacer((currentRacerIndex + racerList.Count -1) % racerList.Count, true);
	}

	/// <summary>
	/// Hides the current car and shows the next one, wrapping around; with 11 cars index 10 goes to
	/// 0.
	/// </summary>
	public void OnNextRacer()
	{
		ToggleRacer(currentRacerIndex, false);
		ToggleRacer((currentRacerIndex + racerList.Count + 1) % racerList.Count, true);
	}

	/// <summary>
	/// Toggles the racer.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="showFlag">If set to <c>true</c> flag.</param>
	public void ToggleRacer(int index, bool showFlag = true)
	{
		// Brakes are attached before any movement. The car being shown gets the next brake sets,
		// and the car being hidden gets the pre brake sets.
		ToggleBrake(index, showFlag);
		if(showFlag)
		{
			racerList[index].YLocalPosition = racerHideHeigh;
			// The slide-in plays only when the car changes. The car starts racerMoveDistance back
			// along negative local z and the lock panel starts to the side; both tween to zero,
			// the lock after a delay.
			if(currentRacerIndex != index)
			{
				HOTween.Kill(racerList[index].MyTransform);
				racerList[index].MyTransform.localPosition = -Vector3.forward * racerMoveDistance;
				HOTween.To(racerList[index].MyTransform, racerMoveDurationTime, new TweenParms().Prop("localPosition", Vector3.zero));
				HOTween.Kill(racerLock);
				racerLock.XLocalPosition = racerLockMoveDistance;
				HOTween.To(racerLock, racerMoveDurationTime, new TweenParms().Prop("XLocalPosition", 0).Delay(racerMoveDurationTimeDelay));
			}

			// The index is saved here and in DataConfigure before Overview runs, so the camera
			// uses this car's adjust values.
			currentRacerIndex = index;
			dataConfigure.currentRacerIndex = currentRacerIndex;
			dataConfigure.SaveData();
			racerList[index].appearanceRefit.SetCubemap();
			Overview();

			// Puts the car at display height and gives it the shared heading.
			racerList[index].YLocalPosition = 0;
			racerList[index].XLocalPosition = 0;
			racerList[index].YLocalRotation = currentRacerLocalRotation.y;

			// For an unlocked car, the lock display is cleared, the custom list menu is shown and
			// every color and wheel lock display is refreshed; then the saved color and wheel are
			// applied without a sound. For a locked car, its price is shown and the custom list
			// menu is hidden.
			if(racerList[index].performance.unlock)
			{
				dataConfigure.currentRacerIndex = currentRacerIndex;
				racerLock.Unlock();
				dataConfigure.currentRacerIndex = index;
				ToggleUI(true, false);
				// With showFlag false, these calls only update each item's lock display.
				for(int i = 0; i < bodyColorButtons.Count; ++i)
				{
					ToggleBodyColor(i, false, false);
				}
				ToggleBodyColor(racerList[index].performance.bodyColorCurrentIndex, true, false);
				for(int i = 0; i < wheelButtons.Count; ++i)
				{
					ToggleWheel(i, false, false);
				}
				ToggleWheel(racerList[index].performance.wheelCurrentIndex, true, false);
				FreshUpgradeItems(index, racerList[index].performance.unlock);
			}
			else
			{
				FreshUpgradeItems(index, racerList[index].performance.unlock);
				racerLock.Lock(racerList[index].performance.unlockMoney);
				ToggleUI(false, false);
			}
		}
		else
		{
			// Slide-out: the car moves forward by racerMoveDistance. When the move ends,
			// EndToggleOffRacer parks it at the hide height, using the index passed as a tween
			// parameter.
			HOTween.Kill(racerList[index].MyTransform);
			HOTween.To(
				racerList[index].MyTransform, racerMoveDurationTime, new TweenParms().Prop("localPosition", Vector3.forward * racerMoveDistance)
				.OnComplete(EndToggleOffRacer, index));
			HOTween.Kill(racerLock);
			HOTween.To(racerLock, racerMoveDurationTime, new TweenParms().Prop("XLocalPosition", -racerLockMoveDistance));
		}
	}

	/// <summary>
	/// Refreshes the four upgrade items from the car's level arrays and caps. Each button is
	/// enabled only when the car is unlocked and that item is not fully upgraded.
	/// </summary>
	public void FreshUpgradeItems(int index, bool racerUnlock)
	{
		engineUpgrade.Fresh(racerList[index].performance.engineMaxSpeedArray, racerList[index].performance.engineUnlockMenoyArray, racerList[index].performance.engineCurrentLevel, ConstDataConfigure.TrafficRacerPerformanceEngineMaxHourSpeed);
		engineUpgrade.upgradeButton.enabled = (racerUnlock && !engineUpgrade.fullUpgradeFlag);
		brakeUpgrade.Fresh(racerList[index].performance.brakingSpeedArray, racerList[index].performance.brakingUnlockMenoyArray, racerList[index].performance.brakingCurrentLevel, ConstDataConfigure.TrafficRacerPerformanceMaxBrakingSecondSpeed);
		brakeUpgrade.upgradeButton.enabled = (racerUnlock && !brakeUpgrade.fullUpgradeFlag);
		handlingUpgrade.Fresh(racerList[index].performance.handlingMaxSpeedArray, racerList[index].performance.handlingUnlockMenoyArray, racerList[index].performance.handlingCurrentLevel, ConstDataConfigure.TrafficRacerPerformanceMaxHandlingHourSpeed);
		handlingUpgrade.upgradeButton.enabled = (racerUnlock && !handlingUpgrade.fullUpgradeFlag);
		frameUpgrade.Fresh(racerList[index].performance.frameArray, racerList[index].performance.frameUnlockMenoyArray, racerList[index].performance.frameCurrentLevel, ConstDataConfigure.TrafficRacerPerformanceMaxFrame);
		frameUpgrade.upgradeButton.enabled = (racerUnlock && !frameUpgrade.fullUpgradeFlag);
	}

	/// <summary>
	/// Does nothing when the tween carried no parameter.
	/// </summary>
	public void EndToggleOffRacer(TweenEvent data)
	{
		if(data.parms.Length > 0)
		{
			racerList[(int)data.parms[0]].YLocalPosition = racerHideHeigh;
		}
		
	}

	/// <summary>
	/// Runs only when loopItems is false. The previous button shrinks away on the first car at 20
	/// scale units per second. The next button's scale is assigned outright on the last car, so it
	/// switches at once.
	/// </summary>
	public void TogleRacerSelectButtonScale()
	{
		float speed = Time.deltaTime * 20;
		if(currentRacerIndex <= 0)
		{
			racerSelectPreButton.enabled = false;
			racerSelectPreButton.MyTransform.localScale = Vector3.MoveTowards(racerSelectPreButton.MyTransform.localScale, Vector3.zero, speed);
		}
		else
		{
			racerSelectPreButton.MyTransform.localScale = Vector3.MoveTowards(racerSelectPreButton.MyTransform.localScale, Vector3.one, speed);
			racerSelectPreButton.enabled = true;
		}
		if(currentRacerIndex >= racerList.Count - 1)
		{
			racerSelectNextButton.MyTransform.localScale = Vector3.zero;
			racerSelectNextButton.MyTransform.localScale = Vector3.MoveTowards(racerSelectNextButton.MyTransform.localScale, Vector3.zero, speed);
			racerSelectNextButton.enabled = false;
		}
		else
		{
			racerSelectNextButton.MyTransform.localScale = Vector3.one;
			racerSelectNextButton.MyTransform.localScale = Vector3.MoveTowards(racerSelectNextButton.MyTransform.localScale, Vector3.one, speed);
			racerSelectNextButton.enabled = true;
		}
	}
	#endregion

	#region wheel group
	/// <summary>
	/// For an unlocked wheel, clears its lock display. When showFlag is set, it also makes the
	/// wheel current, refits the car, re-attaches the brakes and saves. A locked wheel shows its
	/// price. The index must be valid for both wheelUnlockFlagArray and wheelLockItems.
	/// </summary>
	public void ToggleWheel(int index, bool showFlag = true, bool playCustomSound = true)
	{
		if(racerList[currentRacerIndex].performance.wheelUnlockFlagArray[index])
		{
			wheelLockItems[index].Unlock();
			if(showFlag)
			{
				racerList[currentRacerIndex].performance.wheelCurrentIndex = index;
				racerList[currentRacerIndex].RefitRacer();
				// Wheel indices from 4 up use the second brake set, so the brakes are re-attached
				// after every wheel change.
				ToggleBrake(currentRacerIndex, true);
				dataConfigure.SavePerformanceData(ref racerList[currentRacerIndex].performance);
				if(playCustomSound)
				{
					PlayCustomWheelSound();
				}
			}
		}
		else
		{
			wheelLockItems[index].Lock(racerList[currentRacerIndex].performance.wheelUnlockMenoyArray[index]);
		}
	}
	/// <summary>
	/// Parents each brake transform to the car's wheel mesh filter of the same index, centered and
	/// scaled to 1.05. A wheel index of 4 or more picks set 2, and a lower index picks set 1. For
	/// the car being shown, the unused set is scaled to zero; for the car being hidden, the chosen
	/// set is only attached. The car's wheelMeshFilters must be at least as long as the brake array
	/// being attached.
	/// </summary>
	public void ToggleBrake(int index, bool showFlag)
	{
		if(showFlag)
		{
			if(racerList[index].performance.wheelCurrentIndex >= 4)
			{
				for(int i = 0; i < nextRacerWheelBrakes2.Length; ++i)
				{
					nextRacerWheelBrakes2[i].parent = racerList[index].appearanceRefit.wheelMeshFilters[i].gameObject.transform;
					nextRacerWheelBrakes2[i].localPosition = Vector3.zero;
					nextRacerWheelBrakes2[i].localRotation = Quaternion.identity;
					nextRacerWheelBrakes2[i].localScale = Vector3.one * 1.05f;
				}
				for(int i = 0; i < nextRacerWheelBrakes1.Length; ++i)
				{
					nextRacerWheelBrakes1[i].localScale = Vector3.zero;
				}
			}
			else
			{
				for(int i = 0; i < nextRacerWheelBrakes1.Length; ++i)
				{
					nextRacerWheelBrakes1[i].parent = racerList[index].appearanceRefit.wheelMeshFilters[i].gameObject.transform;
					nextRacerWheelBrakes1[i].localPosition = Vector3.zero;
					nextRacerWheelBrakes1[i].localRotation = Quaternion.identity;
					nextRacerWheelBrakes1[i].localScale = Vector3.one * 1.05f;
				}
				for(int i = 0; i < nextRacerWheelBrakes2.Length; ++i)
				{
					nextRacerWheelBrakes2[i].localScale = Vector3.zero;
				}
			}
		}
		else
		{
			if(racerList[index].performance.wheelCurrentIndex >= 4)
			{
				for(int i = 0; i < preRacerWheelBrakes2.Length; ++i)
				{
					preRacerWheelBrakes2[i].parent = racerList[index].appearanceRefit.wheelMeshFilters[i].gameObject.transform;
					preRacerWheelBrakes2[i].localPosition = Vector3.zero;
					preRacerWheelBrakes2[i].localRotation = Quaternion.identity;
					preRacerWheelBrakes2[i].localScale = Vector3.one * 1.05f;
				}
			}
			else
			{
				for(int i = 0; i < preRacerWheelBrakes1.Length; ++i)
				{
					preRacerWheelBrakes1[i].parent = racerList[index].appearanceRefit.wheelMeshFilters[i].gameObject.transform;
					preRacerWheelBrakes1[i].localPosition = Vector3.zero;
					preRacerWheelBrakes1[i].localRotation = Quaternion.identity;
					preRacerWheelBrakes1[i].localScale = Vector3.one * 1.05f;
				}
			}
		}
	}
	#endregion

	#region bodyColor group
	/// <summary>
	/// For an unlocked color, clears its lock display. When showFlag is set, it also makes the
	/// color current, refits the car and saves. A locked color shows its price.
	/// </summary>
	public void ToggleBodyColor(int index, bool showFlag = true, bool playCustomSound = true)
	{
		if(racerList[currentRacerIndex].performance.bodyColorUnlockFlagArray[index])
		{
			bodyColorLockItems[index].Unlock();
			if(showFlag)
			{
				racerList[currentRacerIndex].performance.bodyColorCurrentIndex = index;
				racerList[currentRacerIndex].RefitRacer();
				dataConfigure.SavePerformanceData(ref racerList[currentRacerIndex].performance);
				if(playCustomSound)
				{
					PlayCustomBodyColorSound();
				}
			}
		}
		else
		{
			bodyColorLockItems[index].Lock(racerList[currentRacerIndex].performance.bodyColorUnlockMenoyArray[index]);
		}
	}
	#endregion

	#region lock funtion
	
	/// <summary>
	/// Ons the UnLock button click cheek coins.
	/// </summary>
	/// <param name="evt">Evt.</param>
	public void OnUnLockButtonClickCheekCoins(tk2dUIItem evt)
	{
		int bodyColorButtonClickWithLockButton = IsBodyColorButtonClick(evt, true);
		int wheelButtonClickWithLockButton = IsWheelButtonClick(evt, true);
		if(evt == racerLock.lockButton)
		{
			Dialog.ShowDialog("Do you want to unlock this car?", OnUnLockButtonClick, racerLock.Show, evt, null);
			racerLock.Hide(evt);
		}
		else if(wheelButtonClickWithLockButton != -1)
		{
			Dialog.ShowDialog("Do you want to unlock this hub?", OnUnLockButtonClick, null, evt, null);
		}
		else if(bodyColorButtonClickWithLockButton != -1)
		{
			Dialog.ShowDialog("Do you want to unlock this Color?", OnUnLockButtonClick, null, evt, null);
		}
		
	}
	
	/// <summary>
	/// Ons the lock button click.
	/// </summary>
	/// <param name="evt">Evt.</param>
	public void OnLockButtonClick(tk2dUIItem evt)
	{
		int bodyColorButtonClickWithLockButton = IsBodyColorButtonClick(evt, true);
		int wheelButtonClickWithLockButton = IsWheelButtonClick(evt, true);
		if(evt == racerLock.lockButton)
		{
			if(dataConfigure.EnoughCoins(racerLock.price))
			{
				OnUnLockButtonClickCheekCoins(evt);
			}
			else
			{
				dataConfigure.ShowNoEnoughCoins(racerLock.Show);

				racerLock.Hide(evt);
			}
		}
		else if(wheelButtonClickWithLockButton != -1)
		{
			if(dataConfigure.EnoughCoins(wheelLockItems[wheelButtonClickWithLockButton].price))
			{
				OnUnLockButtonClickCheekCoins(evt);
			}
			else
			{
				dataConfigure.ShowNoEnoughCoins(null);
			}
		}
		else if(bodyColorButtonClickWithLockButton != -1)
		{
			if(dataConfigure.EnoughCoins(bodyColorLockItems[bodyColorButtonClickWithLockButton].price))
			{
				OnUnLockButtonClickCheekCoins(evt);
			}
			else
			{
				dataConfigure.ShowNoEnoughCoins(null);
			}
		}
	}
	
	/// <summary>
	/// Ons the UnLock button click.
	/// </summary>
	/// <param name="evt">Evt.</param>
	public void OnUnLockButtonClick(tk2dUIItem evt)
	{
		int bodyColorButtonClickWithLockButton = IsBodyColorButtonClick(evt, true);
		int wheelButtonClickWithLockButton = IsWheelButtonClick(evt, true);
		if(evt == racerLock.lockButton)
		{
			if(dataConfigure.EnoughCoins(racerLock.price))
			{
				// The car that gets unlocked is always the one on display.
				UnLockRacer(currentRacerIndex);
			}
			else
			{
				racerLock.Hide(evt);
				dataConfigure.ShowNoEnoughCoins(racerLock.Show);
			}
		}
		else if(wheelButtonClickWithLockButton != -1)
		{
			if(dataConfigure.EnoughCoins(wheelLockItems[wheelButtonClickWithLockButton].price))
			{
				UnLockWheel(wheelButtonClickWithLockButton);
			}
			else
			{
				dataConfigure.ShowNoEnoughCoins(null);
			}
		}
		else if(bodyColorButtonClickWithLockButton != -1)
		{
			if(dataConfigure.EnoughCoins(bodyColorLockItems[bodyColorButtonClickWithLockButton].price))
			{
				UnLockBodyColor(bodyColorButtonClickWithLockButton);
			}
			else
			{
				dataConfigure.ShowNoEnoughCoins(null);
			}
		}
	}

	/// <returns>The body color button click.</returns>
	/// <param name="evt">Evt.</param>
	/// <param name="checkLockButtonFlag">If set to <c>true</c> check lock button flag.</param>
	public int IsBodyColorButtonClick(tk2dUIItem evt, bool checkLockButtonFlag)
	{
		int index = -1;
		if(checkLockButtonFlag)
		{
			for(int i = 0; i < bodyColorLockItems.Count; ++i)
			{
				if(evt == bodyColorLockItems[i].lockButton)
				{
					index = i;
					break;
				}
			}
		}
		else
		{
			for(int i = 0; i < bodyColorButtons.Count; ++i)
			{
				if(evt == bodyColorButtons[i])
				{
					index = i;
					break;
				}
			}
		}
		return index;
	}

	/// <returns>The wheel button click.</returns>
	/// <param name="evt">Evt.</param>
	/// <param name="checkLockButtonFlag">If set to <c>true</c> check lock button flag.</param>
	public int IsWheelButtonClick(tk2dUIItem evt, bool checkLockButtonFlag)
	{
		int index = -1;
		if(checkLockButtonFlag)
		{
			for(int i = 0; i < wheelLockItems.Count; ++i)
			{
				if(evt == wheelLockItems[i].lockButton)
				{
					index = i;
					break;
				}
			}
		}
		else
		{
			for(int i = 0; i < wheelButtons.Count; ++i)
			{
				if(evt == wheelButtons[i])
				{
					index = i;
					break;
				}
			}
		}
		return index;
	}
	
	/// <summary>
	/// Uns the lock racer.
	/// </summary>
	/// <param name="index">Index.</param>
	private void UnLockRacer(int index)
	{
	
		if(dataConfigure.PayCoins(racerLock.price, true, true))
		{
			Instantiate(Resources.Load("specialoffer"));//Show Special Offer
			racerList[index].performance.unlock = true;
			ToggleRacer(index, true);
			dataConfigure.SavePerformanceData(ref racerList[index].performance);
			if(ConstDataConfigure.ShowAchievement && dataConfigure.achievementMenu != null)
			{
				dataConfigure.achievementMenu.DetectNewAchievement(AchievementType.CarUnlock, index + 1);
				// Counts every unlocked car. The stored total only ever goes up: three unlocked
				// cars against a stored 2 updates it to 3.
				int totalUnlockCar = 0;
				for(int i = 0 ; i < racerList.Count; i++)
				{
					if(racerList[i].performance.unlock)
					{
						totalUnlockCar ++;
					}
				}
				if(totalUnlockCar > dataConfigure.achievementMenu.totalUnlockCar)
				{
					dataConfigure.achievementMenu.totalUnlockCar = totalUnlockCar;
				}
				dataConfigure.achievementMenu.DetectNewAchievement(AchievementType.FirstCar, totalUnlockCar);
				dataConfigure.achievementMenu.DetectNewAchievement(AchievementType.TotalUnlockCar, totalUnlockCar);
				dataConfigure.SaveAchievement(ref dataConfigure.achievementMenu);
			}
		}
		else
		{
			dataConfigure.ShowNoEnoughCoins(null);
		}
		
	}

	/// <summary>
	/// Uns the lock wheel.
	/// </summary>
	/// <param name="index">Index.</param>
	private void UnLockWheel(int index)
	{
		if(dataConfigure.PayCoins(wheelLockItems[index].price, true, false))
		{
			racerList[currentRacerIndex].performance.wheelUnlockFlagArray[index] = true;
			ToggleWheel(index, true, false);
			Invoke("PlayCustomWheelSound", customSoundDelayTime);
			dataConfigure.SavePerformanceData(ref racerList[currentRacerIndex].performance);
		}
		else
		{
			dataConfigure.ShowNoEnoughCoins(null);
		}
	}

	public void PlayCustomWheelSound()
	{
		dataConfigure.PlaySound("CustomWheel", 1);
	}
	
	/// <summary>
	/// Uns the lock color.
	/// </summary>
	/// <param name="index">Index.</param>
	private void UnLockBodyColor(int index)
	{
		if(dataConfigure.PayCoins(bodyColorLockItems[index].price, true, false))
		{
			racerList[currentRacerIndex].performance.bodyColorUnlockFlagArray[index] = true;
			ToggleBodyColor(index, true, false);
			Invoke("PlayCustomBodyColorSound", customSoundDelayTime);
			dataConfigure.SavePerformanceData(ref racerList[currentRacerIndex].performance);
		}
		else
		{
			dataConfigure.ShowNoEnoughCoins(null);
		}
	}

	/// <summary>
	/// Private, but still reached through Invoke by its name.
	/// </summary>
	private void PlayCustomBodyColorSound()
	{
		dataConfigure.PlaySound("CustomBodyColor", 1);
	}

	/// <summary>
	/// The only link from the first coin check to UpgradeClick.
	/// </summary>
	public void OnUpgradeButtonClick(tk2dUIItem evt)
	{
		UpgradeClick(evt);
	}

	/// <summary>
	/// First coin check for an upgrade; if there are not enough coins, the message is shown and
	/// nothing else happens.
	/// </summary>
	public void UpgradeClickCoinCheck(tk2dUIItem evt)
	{
		if(evt == engineUpgrade.upgradeButton)
		{
			if(dataConfigure.EnoughCoins(engineUpgrade.price))
			{
				OnUpgradeButtonClick(evt);
			}
			else
			{
				dataConfigure.ShowNoEnoughCoins(null);
			}
		}
		else if(evt == brakeUpgrade.upgradeButton)
		{
			if(dataConfigure.EnoughCoins(brakeUpgrade.price))
			{
				OnUpgradeButtonClick(evt);
			}
			else
			{
				dataConfigure.ShowNoEnoughCoins(null);
			}
		}
		else if(evt == handlingUpgrade.upgradeButton)
		{
			if(dataConfigure.EnoughCoins(handlingUpgrade.price))
			{
				OnUpgradeButtonClick(evt);
			}
			else
			{
				dataConfigure.ShowNoEnoughCoins(null);
			}
		}
		else if(evt == frameUpgrade.upgradeButton)
		{
			if(dataConfigure.EnoughCoins(frameUpgrade.price))
			{
				OnUpgradeButtonClick(evt);
			}
			else
			{
				dataConfigure.ShowNoEnoughCoins(null);
			}
		}
	}

	/// <summary>
	/// Second coin check, then the upgrade method for that stat, which pays through PayCoins.
	/// </summary>
	public void UpgradeClick(tk2dUIItem evt)
	{
		if(evt == engineUpgrade.upgradeButton)
		{
			if(dataConfigure.EnoughCoins(engineUpgrade.price))
			{
				UpGradeEngine();
			}
			else
			{
				dataConfigure.ShowNoEnoughCoins(null);
			}
		}
		else if(evt == brakeUpgrade.upgradeButton)
		{
			if(dataConfigure.EnoughCoins(brakeUpgrade.price))
			{
				UpGradeBraking();
			}
			else
			{
				dataConfigure.ShowNoEnoughCoins(null);
			}
		}
		else if(evt == handlingUpgrade.upgradeButton)
		{
			if(dataConfigure.EnoughCoins(handlingUpgrade.price))
			{
				UpGradeHandling();
			}
			else
			{
				dataConfigure.ShowNoEnoughCoins(null);
			}
		}
		else if(evt == frameUpgrade.upgradeButton)
		{
			if(dataConfigure.EnoughCoins(frameUpgrade.price))
			{
				UpGradeFrame();
			}
			else
			{
				dataConfigure.ShowNoEnoughCoins(null);
			}
		}
	}
	
		/// <summary>
		/// Plays the upgrade sound, then reports the FirstUpgrade achievement with value 1 and
		/// saves the achievements.
		/// </summary>
		public void PlayCarUpgradeSound()
	{
		dataConfigure.PlaySound("CarUpgrade", 1);
		if(ConstDataConfigure.ShowAchievement && dataConfigure.achievementMenu != null)
		{
			dataConfigure.achievementMenu.DetectNewAchievement(AchievementType.FirstUpgrade, 1.0f);
			dataConfigure.SaveAchievement(ref dataConfigure.achievementMenu);
		}
	}
	
	/// <summary>
	/// Upgrades only below the last level. Levels run from 0 to Length - 1, so with five entries
	/// level 4 is the top and further clicks do nothing. On payment it increments the level,
	/// refreshes the item, saves and plays the sound, in that order.
	/// </summary>
	private void UpGradeEngine()
	{
		if(racerList[currentRacerIndex].performance.engineCurrentLevel < racerList[currentRacerIndex].performance.engineMaxSpeedArray.Length - 1)
		{
			if(dataConfigure.PayCoins(engineUpgrade.price, true, false))
			{
				racerList[currentRacerIndex].performance.engineCurrentLevel += 1;
				engineUpgrade.Fresh(racerList[currentRacerIndex].performance.engineMaxSpeedArray, racerList[currentRacerIndex].performance.engineUnlockMenoyArray, racerList[currentRacerIndex].performance.engineCurrentLevel, ConstDataConfigure.TrafficRacerPerformanceEngineMaxHourSpeed);
				dataConfigure.SavePerformanceData(ref racerList[currentRacerIndex].performance);
				PlayCarUpgradeSound();
			}
			else
			{
				dataConfigure.ShowNoEnoughCoins(null);
			}
		}
	}
	
	/// <summary>
	/// Same shape as the engine upgrade, bounded by the length of handlingMaxSpeedArray.
	/// </summary>
	private void UpGradeHandling()
	{
		if(racerList[currentRacerIndex].performance.handlingCurrentLevel < racerList[currentRacerIndex].performance.handlingMaxSpeedArray.Length - 1)
		{
			if(dataConfigure.PayCoins(handlingUpgrade.price, true, false))
			{
				racerList[currentRacerIndex].performance.handlingCurrentLevel += 1;
				handlingUpgrade.Fresh(racerList[currentRacerIndex].performance.handlingMaxSpeedArray, racerList[currentRacerIndex].performance.handlingUnlockMenoyArray, racerList[currentRacerIndex].performance.handlingCurrentLevel, ConstDataConfigure.TrafficRacerPerformanceMaxHandlingHourSpeed);
				dataConfigure.SavePerformanceData(ref racerList[currentRacerIndex].performance);
				PlayCarUpgradeSound();
			}
			else
			{
				dataConfigure.ShowNoEnoughCoins(null);
			}
		}
	}
	
	/// <summary>
	/// Same shape, bounded by the length of brakingSpeedArray.
	/// </summary>
	private void UpGradeBraking()
	{
		if(racerList[currentRacerIndex].performance.brakingCurrentLevel < racerList[currentRacerIndex].performance.brakingSpeedArray.Length - 1)
		{
			if(dataConfigure.PayCoins(brakeUpgrade.price, true, false))
			{
				racerList[currentRacerIndex].performance.brakingCurrentLevel += 1;
				brakeUpgrade.Fresh(racerList[currentRacerIndex].performance.brakingSpeedArray, racerList[currentRacerIndex].performance.brakingUnlockMenoyArray, racerList[currentRacerIndex].performance.brakingCurrentLevel, ConstDataConfigure.TrafficRacerPerformanceMaxBrakingSecondSpeed);
				dataConfigure.SavePerformanceData(ref racerList[currentRacerIndex].performance);
				PlayCarUpgradeSound();
			}
			else
			{
				dataConfigure.ShowNoEnoughCoins(null);
			}
		}
	}
	
	/// <summary>
	/// Same shape, bounded by the length of frameArray.
	/// </summary>
	private void UpGradeFrame()
	{
		if(racerList[currentRacerIndex].performance.frameCurrentLevel < racerList[currentRacerIndex].performance.frameArray.Length - 1)
		{
			if(dataConfigure.PayCoins(frameUpgrade.price, true, false))
			{
				racerList[currentRacerIndex].performance.frameCurrentLevel += 1;
				frameUpgrade.Fresh(racerList[currentRacerIndex].performance.frameArray, racerList[currentRacerIndex].performance.frameUnlockMenoyArray, racerList[currentRacerIndex].performance.frameCurrentLevel, ConstDataConfigure.TrafficRacerPerformanceMaxFrame);
				dataConfigure.SavePerformanceData(ref racerList[currentRacerIndex].performance);
				PlayCarUpgradeSound();
			}
			else
			{
				dataConfigure.ShowNoEnoughCoins(null);
			}
		}
	}
	#endregion
}
