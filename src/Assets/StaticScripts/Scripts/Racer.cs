/*
 * Runs the player vehicle each frame. Init and its helpers prepare the vehicle: performance data,
 * start position, hit points, skidmarks, engine sound, lights and road limits. FixedUpdate turns
 * accelerationDir and ctrlDir into forward force and side velocity, clamps speed and lane
 * position, tilts the body, spins the wheels and moves the cameras. Update turns the resulting
 * speed into the sound pitch, the state flags and the exhaust effects. Trigger and collision
 * callbacks fill three lists that steering and CollisionListDeal read, and Damaged lowers
 * currentHp until the game ends. brakeLightTransforms must be filled before Init, because Init
 * calls Brake. Start must run before any fire exhaust plays, because it creates the looping
 * AudioSource that ToggleFireExhaust uses.
 */
using System.Collections.Generic;
using UnityEngine;

public class Racer : PropertyAccessor
{
	public GameControlCenter gameControlCenter;

	public Transform body;

	public AppearanceRefit appearanceRefit;

	public Performance performance;

	public float currentHp;

	public bool FoldFlag_BeginFlag_Control;

	/// <summary>
	/// Steering input. Zero means go straight, a positive value steers toward larger XPosition and
	/// a negative one toward smaller. Its magnitude scales the target side speed in FixedUpdate.
	/// </summary>
	public float ctrlDir;

	public bool currentOffsetLimit;

	/// <summary>
	/// Throttle input. Zero means coast, positive accelerates and negative brakes. FixedUpdate sets
	/// it to zero once frameLifeCount drops to zero or below.
	/// </summary>
	public float accelerationDir;

	/// <summary>
	/// Recomputed in every FixedUpdate step while frameLifeCount is positive. It grows from half of
	/// handlingMaxSpeed at zero speed to the full value at HighHourSpeedValue.
	/// </summary>
	public float currentMaxSideSpeed;

	public Vector3 currentBodyRotation;

	/// <summary>
	/// Target body pitch in degrees. It is set to minus bodyRotate.x while accelerating, plus
	/// bodyRotate.x while braking, and zero while coasting.
	/// </summary>
	public float targetRotationX;

	public Transform shadowSprite;

	public bool FoldFlag_EndFlag_Control;

	public bool FoldFlag_BeginFlag_EngineAndWheels;

	public bool inChangeGears;

	public AudioSource motoSound;

	/// <summary>
	/// Created in Start as a sibling of motoSound. ToggleFireExhaust loads its clip on first use,
	/// and Update copies motoSound's volume into it every frame.
	/// </summary>
	private AudioSource noPowerUploop;

	public float motoSoundCurrentPitch;

	/// <summary>
	/// Seconds left in the current gear change. BeginChangeGears starts it at
	/// changeGearIntervalTime and FixedUpdate counts it down.
	/// </summary>
	public float changeGeraLeftTime;

	public ParticleSystem[] changeGearExhaust;

	public ExhaustType vehicleExhaustType;

	public ParticleSystem[] fireExhaust;

	public bool playingFireExhaust;

	public ParticleSystem[] smokeExhaust;

	public ParticleSystem[] engineDamagedSmoke;

	public bool playingEnginedDamageSmoke;

	/// <summary>
	/// Speed position used by ToggleSmokeExhaust: 0 at engineMinSpeed and 1 at LowHourSpeedValue.
	/// It can go outside that range, but Mathf.Lerp clamps it when used.
	/// </summary>
	public float speedLerpPercent;

	/// <summary>
	/// Wheel spin in degrees per second, derived from ZVelocity and the wheel radius.
	/// </summary>
	public float wheelRotateSpeed;

	private Vector3 frontWheelRotation;

	public Transform[] frontWheels;

	public WheelSkidmarks[] skidWheels;

	public Transform[] rearWheels;

	private Vector3 rearWheelRotation;

	public Transform[] wheelBrakes;

	public Skidmarks skidmarks;

	/// <summary>
	/// Written by InitPropertyLocation from the box collider's raw size, so it can be negative if
	/// the collider size is. Init uses width to narrow roadSpaceLimit.
	/// </summary>
	public float width;

	public float length;

	/// <summary>
	/// Update writes the next gear-change speed here. FixedUpdate overwrites it while accelerating
	/// and starts a gear change when its whole part equals the current hour speed.
	/// </summary>
	public float targetChangeGearsSpeed;

	public bool FoldFlag_EndFlag_EngineAndWheels;

	public bool FoldFlag_BeginFlag_Lights;

	public GameObject lowBeam;

	public GameObject highBeam;

	public BeamState currentBeamState;

	public GameObject[] brakeLights;

	public LensFlare[] brakeLens;

	/// <summary>
	/// Captured by InitLenTransforms from the first brake flare's authored brightness. The matching
	/// off value is set to zero there.
	/// </summary>
	public float brakeLensFlareLightOnIntensity;

	public float brakeLensFlareLightOffIntensity;

	public Transform[] brakeLightTransforms;

	/// <summary>
	/// Last state given to Brake. Brake does nothing when asked for the same state again, so Init
	/// sets this to true first to force the lights to be hidden.
	/// </summary>
	public bool brakeLightFlag;

	public GameObject[] warningLights;

	public LensFlare[] headLens;

	public float headLensFlareLightOnIntensity;

	public float headLensFlareLightOffIntensity;

	/// <summary>
	/// Same early-return rule as brakeLightFlag: ToggleWarningLights only acts when the requested
	/// state differs from this one.
	/// </summary>
	public bool warningLishtState;

	public GameObject[] turnLeftTLights;

	public Transform[] turnLeftTransforms;

	public GameObject[] turnRightLights;

	public Transform[] turnRightTransforms;

	public bool FoldFlag_EndFlag_Lights;

	public bool FoldFlag_BeginFlag_ColliderPosition;

	public ParticleSystem hitGuardParticleSystem;

	public ParticleSystem hitNpcParticleSystem;

	public AudioSource hitNpcSound;

	public float closeOvertakeHornLeftTime;

	public AudioSource hitGuardRailSound;

	/// <summary>
	/// Keeps the guard-rail sound from repeating. It is cleared only when steering succeeds, so the
	/// sound plays again only after the vehicle has steered freely.
	/// </summary>
	public bool playedHitGuardRailSound;

	/// <summary>
	/// Scratch value shared by BusyXSpace and BusyYSpace. Each call overwrites it, and callers get
	/// a copy because Vector2 is a struct.
	/// </summary>
	public Vector2 busySpaceVector;

	/// <summary>
	/// Allowed XPosition range, with x the minimum and y the maximum. Init sets it as the road
	/// offset limit shrunk by half the vehicle width on each side.
	/// </summary>
	public Vector2 roadSpaceLimit;

	public BoxCollider racerBoxCollider;

	/// <summary>
	/// Enlarged trigger copy of the box collider (see InitRacerBoxColliderAndTrigger). Its enter
	/// and exit events drive triggerInList, triggerInRoad and overtake scoring.
	/// </summary>
	public BoxCollider racerBoxTrigger;

	public MeshCollider bodyMeshCollider;

	public bool FoldFlag_EndFlag_ColliderPosition;

	public bool FoldFlag_BeginFlag_States;

	public bool inLowSpeedState;

	public bool inHighSpeedState;

	public bool inCloseTopSpeedState;

	public bool inTopSpeedState;

	/// <summary>
	/// Updated only on bidirectional roads; on other road types it keeps its last value.
	/// </summary>
	public bool inOpposingLaneState;

	public bool FoldFlag_EndFlag_States;

	/// <summary>
	/// Engine pitch range. x is used at engineMinSpeed and y at the top of the speed range, and the
	/// current pitch is always clamped into it.
	/// </summary>
	public Vector2 motoSoundPitchRange = new Vector2(0.5f, 1.5f);

	public float changeGearIntervalTime = 0.5f;

	/// <summary>
	/// Lerp endpoints for smoke particle start lifetime: x applies at engineMinSpeed and y at
	/// LowHourSpeedValue. The start speed range below works the same way.
	/// </summary>
	public Vector2 smokeExhaustLifeTimeRange = new Vector2(2f, 1f);

	public Vector2 smokeExhaustStartSpeedRange = new Vector2(2f, 1f);

	/// <summary>
	/// Non-trigger traffic colliders inside the racer trigger. While any are present, steering uses
	/// AddForce instead of setting the side velocity directly.
	/// </summary>
	private List<Collider> triggerInList = new List<Collider>();

	/// <summary>
	/// Non-trigger road colliders inside the racer trigger. Only element 0 is checked, to block
	/// steering toward that side.
	/// </summary>
	private List<Collider> triggerInRoad = new List<Collider>();

	/// <summary>
	/// Traffic vehicles currently touching the racer. Every collision enter adds an entry and every
	/// exit removes one, so duplicates are allowed.
	/// </summary>
	public List<TrafficNpc> collisionInTrafficNpcList = new List<TrafficNpc>();

	/// <summary>
	/// Fifteen marker accessors built by InitPropertyLocation. They are sorted so that each one's
	/// list position equals GetPropertyLocationArrayIndex of its grid cell.
	/// </summary>
	public List<PropertyAccessor> locationPropertyAccessor = new List<PropertyAccessor>();

	/// <summary>
	/// Starts true and is cleared by the first call to Damaged in a four-lane mode, even for hits
	/// too small to cost hit points.
	/// </summary>
	public bool fullHpState = true;

	/// <summary>
	/// Forward speed in hour units, converted to and from ZVelocity with SecondSpeed2HourSpeed. The
	/// setter only logs a message when the new ZVelocity is at or below engineCollisionMinSpeed.
	/// </summary>
	public float currentHourSpeed
	{
		get
		{
			return ZVelocity * ConstDataConfigure.SecondSpeed2HourSpeed;
		}
		set
		{
			ZVelocity = value / ConstDataConfigure.SecondSpeed2HourSpeed;
			if (ZVelocity <= performance.engineCollisionMinSpeed)
			{
				Debug.Log(" MinCollision");
			}
		}
	}

	/// <summary>
	/// Forward acceleration for the current speed. At or below the minimum gear-change speed the
	/// full motor value applies. It then falls linearly to GetMaxHourSpeedAccelerationPercent of
	/// full at the upper band edge, engineMaxSpeed times (1 - GetMaxChangeGearsHourSpeedPercent).
	/// Example: band 40 to 160, percent 0.5, speed 100 gives a fraction of 0.5, so 1 - 0.5 × 0.5 =
	/// 0.75 of full. Reading this property also sets inCloseTopSpeedState, so that flag only
	/// changes when FixedUpdate accelerates.
	/// </summary>
	public float CurrentAccelerationSpeed
	{
		get
		{
			if (currentHourSpeed <= ConstDataConfigure.GetMinChangeGearsHourSpeed)
			{
				inCloseTopSpeedState = false;
				return performance.engineAccelerationMotorTorque;
			}
			if (currentHourSpeed <= performance.engineMaxSpeed - performance.engineMaxSpeed * ConstDataConfigure.GetMaxChangeGearsHourSpeedPercent)
			{
				inCloseTopSpeedState = false;
				return performance.engineAccelerationMotorTorque * (1f - (1f - ConstDataConfigure.GetMaxHourSpeedAccelerationPercent) * ((currentHourSpeed - ConstDataConfigure.GetMinChangeGearsHourSpeed) / (performance.engineMaxSpeed - performance.engineMaxSpeed * ConstDataConfigure.GetMaxChangeGearsHourSpeedPercent - ConstDataConfigure.GetMinChangeGearsHourSpeed)));
			}
			// Above the band: HighSpeedFire exhaust types get full acceleration back, and every
			// other type stays at the reduced percentage.
			inCloseTopSpeedState = true;
			if (vehicleExhaustType == ExhaustType.HighSpeedFireAndLowSpeedSmoke || vehicleExhaustType == ExhaustType.HighSpeedFireAndLowSpeedSmokeWithChangeGear)
			{
				return performance.engineAccelerationMotorTorque;
			}
			return performance.engineAccelerationMotorTorque * ConstDataConfigure.GetMaxHourSpeedAccelerationPercent;
		}
	}

	/// <summary>
	/// Not clamped; it reaches 1 at engineMaxSpeed.
	/// </summary>
	public float SpeedPercent
	{
		get
		{
			return currentHourSpeed / performance.engineMaxSpeed;
		}
	}

	/// <summary>
	/// 0 up to the upper gear band edge, rising to 1 at engineMaxSpeed. Example: max 200 and band
	/// percent 0.2 give an edge of 160 and a span of 40, so speed 180 gives 0.5.
	/// </summary>
	public float HighSpeedPercent
	{
		get
		{
			return Mathf.Clamp01((currentHourSpeed - (performance.engineMaxSpeed - performance.engineMaxSpeed * ConstDataConfigure.GetMaxChangeGearsHourSpeedPercent)) / (performance.engineMaxSpeed * ConstDataConfigure.GetMaxChangeGearsHourSpeedPercent));
		}
	}

	private void Start()
	{
		// Builds the extra AudioSource at motoSound's position. Update and ToggleFireExhaust
		// assume it exists, so Start must run before them.
		noPowerUploop = new GameObject("PowerUpLoop").AddComponent<AudioSource>();
		noPowerUploop.transform.parent = motoSound.transform.parent;
		noPowerUploop.transform.localPosition = motoSound.transform.localPosition;
	}

	public void RefitRacer()
	{
		appearanceRefit.Refit(performance);
		appearanceRefit.SetCubemap();
	}

	public void ToggleWarningLights(bool lightState)
	{
		// Shows or hides the lights by scale rather than by SetActive. Repeating the current state
		// returns early.
		if (lightState == warningLishtState)
		{
			return;
		}
		warningLishtState = lightState;
		if (warningLishtState)
		{
			for (int i = 0; i < warningLights.Length; i++)
			{
				warningLights[i].transform.localScale = Vector3.one;
			}
		}
		else
		{
			for (int j = 0; j < warningLights.Length; j++)
			{
				warningLights[j].transform.localScale = Vector3.zero;
			}
		}
	}

	/// <summary>
	/// Puts the shadow on the side given by the sign of each offset, keeping its current distance.
	/// Offsets other than ±1 also scale that distance each call: x of 0.3 with rightOffset 0.5
	/// becomes 0.15, then 0.075 on the next call.
	/// </summary>
	public void SetShadowPosition(float rightOffset, float forwardOffset)
	{
		Vector3 localPosition = shadowSprite.localPosition;
		localPosition.x = rightOffset * Mathf.Abs(localPosition.x);
		localPosition.y = shadowSprite.localPosition.y;
		localPosition.z = forwardOffset * Mathf.Abs(localPosition.z);
		shadowSprite.localPosition = localPosition;
	}

	public void Init()
	{
		// Order matters here. Performance must load before hit points, skidmarks and Refit read
		// it. width must already have been set by InitPropertyLocation, or roadSpaceLimit comes
		// out wrong.
		gameControlCenter = GameControlCenter.Singleton();
		gameControlCenter.dataConfigure.LoadPerformanceData(ref performance);
		racerBoxCollider.enabled = true;
		racerBoxTrigger.enabled = true;
		// The mesh collider found by InitLenTransforms is removed so only the box collider takes
		// part in physics.
		if (bodyMeshCollider != null)
		{
			Object.Destroy(bodyMeshCollider);
		}
		ZPosition = 0f;
		if (gameControlCenter.dataConfigure.currentGameMode == GameMode.Challenge && ConstDataConfigure.ChallengerInitInFirstTime)
		{
			XPosition = ConstDataConfigure.XPosition(1);
		}
		else
		{
			XPosition = ConstDataConfigure.XPosition(0);
		}
		currentHp = performance.FullFrame;
		InitSkidmarks();
		InitMotoSound();
		for (int i = 0; i < wheelBrakes.Length; i++)
		{
			Object.Destroy(wheelBrakes[i].gameObject);
		}
		RefitRacer();
		// Example: RoadOffsetLimit 6 and width 2 give limits of -5 and 5, so the vehicle's sides
		// stay within ±6.
		roadSpaceLimit.x = (0f - ConstDataConfigure.RoadOffsetLimit) + width / 2f;
		roadSpaceLimit.y = ConstDataConfigure.RoadOffsetLimit - width / 2f;
		// Lights are activated once and afterwards shown or hidden only through scale.
		// Brake(false) then hides the brake lights, because brakeLightFlag was just set to true.
		for (int j = 0; j < brakeLights.Length; j++)
		{
			brakeLights[j].SetActive(true);
		}
		for (int k = 0; k < warningLights.Length; k++)
		{
			warningLights[k].SetActive(true);
		}
		brakeLightFlag = true;
		Brake(false);
		if (gameControlCenter.dataConfigure.currentTimeType == TimeType.Night)
		{
			// The stored state is set to the opposite value first so that ToggleWarningLights does
			// not return early.
			warningLishtState = false;
			ToggleWarningLights(true);
		}
		else
		{
			warningLishtState = true;
			ToggleWarningLights(false);
		}
		if (gameControlCenter.dataConfigure.currentTimeType == TimeType.Day)
		{
			highBeam.GetComponent<Light>().intensity = ConstDataConfigure.BeamDayIntensity;
			lowBeam.GetComponent<Light>().intensity = ConstDataConfigure.BeamDayIntensity;
		}
		else
		{
			highBeam.GetComponent<Light>().intensity = ConstDataConfigure.BeamNightIntensity;
			lowBeam.GetComponent<Light>().intensity = ConstDataConfigure.BeamNightIntensity;
		}
	}

	public void InitLenTransforms()
	{
		// Requires InitAppearanceRefit to have found at least one body renderer.
		bodyMeshCollider = appearanceRefit.bodyRenders[0].gameObject.GetComponent<MeshCollider>();
		Transform lensRoot = body.Find("BodyPivot/Lens");
		List<LensFlare> headLensList = new List<LensFlare>();
		List<LensFlare> brakeLensList = new List<LensFlare>();
		LensFlare lensFlare = null;
		Transform lensChild = null;
		// Only children whose names contain "LensFlare" count. A name containing "Brake" is sorted
		// as a brake flare even if it also contains "Head".
		for (int i = 0; i < lensRoot.childCount; i++)
		{
			lensChild = lensRoot.GetChild(i);
			if (lensChild.name.Contains("LensFlare"))
			{
				lensFlare = lensChild.gameObject.GetComponent<LensFlare>();
				if (lensChild.name.Contains("Brake"))
				{
					if (lensFlare != null)
					{
						brakeLensList.Add(lensFlare);
					}
				}
				else if (lensChild.name.Contains("Head") && lensFlare != null)
				{
					headLensList.Add(lensFlare);
				}
			}
		}
		// When no flares of a kind are found, that array and its intensities keep their previous
		// values. The on value is read from the first flare, so this must run while flares still
		// show their authored brightness.
		if (headLensList.Count > 0)
		{
			headLens = new LensFlare[headLensList.Count];
			for (int j = 0; j < headLens.Length; j++)
			{
				headLens[j] = headLensList[j];
			}
			headLensFlareLightOnIntensity = headLens[0].brightness;
			headLensFlareLightOffIntensity = 0f;
		}
		if (brakeLensList.Count > 0)
		{
			brakeLens = new LensFlare[brakeLensList.Count];
			for (int k = 0; k < brakeLens.Length; k++)
			{
				brakeLens[k] = brakeLensList[k];
			}
			brakeLensFlareLightOnIntensity = brakeLens[0].brightness;
			brakeLensFlareLightOffIntensity = 0f;
		}
	}

	public void ToggleLensFlare(bool flag)
	{
		// Head and brake flares are switched together, each to its own captured on or off
		// brightness. Both arrays must be non-null.
		float brightness = 0f;
		if (flag)
		{
			brightness = headLensFlareLightOnIntensity;
		}
		else
		{
			brightness = headLensFlareLightOffIntensity;
		}
		for (int i = 0; i < headLens.Length; i++)
		{
			headLens[i].brightness = brightness;
		}
		if (flag)
		{
			brightness = brakeLensFlareLightOnIntensity;
		}
		else
		{
			brightness = brakeLensFlareLightOffIntensity;
		}
		for (int j = 0; j < brakeLens.Length; j++)
		{
			brakeLens[j].brightness = brightness;
		}
	}

	public void SetLensFlareFadeSpeed(float targetFadeSped)
	{
		// Applies one fade speed to every head and brake flare.
		for (int i = 0; i < headLens.Length; i++)
		{
			headLens[i].fadeSpeed = targetFadeSped;
		}
		for (int j = 0; j < brakeLens.Length; j++)
		{
			brakeLens[j].fadeSpeed = targetFadeSped;
		}
	}

	public void InitLightTransforms()
	{
		// Caches the transforms so that Brake and the turn lights can change their scale without
		// looking up the GameObject each time.
		brakeLightTransforms = new Transform[brakeLights.Length];
		for (int i = 0; i < brakeLights.Length; i++)
		{
			brakeLightTransforms[i] = brakeLights[i].transform;
		}
		turnLeftTransforms = new Transform[turnLeftTLights.Length];
		for (int j = 0; j < turnLeftTLights.Length; j++)
		{
			turnLeftTransforms[j] = turnLeftTLights[j].transform;
		}
		turnRightTransforms = new Transform[turnRightLights.Length];
		for (int k = 0; k < turnRightLights.Length; k++)
		{
			turnRightTransforms[k] = turnRightLights[k].transform;
		}
	}

	public void Brake(bool flag)
	{
		// Scale rather than activation is used, matching ToggleWarningLights. A repeated request
		// is ignored.
		if (flag != brakeLightFlag)
		{
			brakeLightFlag = flag;
			if (flag)
			{
				for (int i = 0; i < brakeLightTransforms.Length; i++)
				{
					brakeLightTransforms[i].localScale = Vector3.one;
				}
			}
			else
			{
				for (int j = 0; j < brakeLightTransforms.Length; j++)
				{
					brakeLightTransforms[j].localScale = Vector3.zero;
				}
			}
		}
	}

	public void InitSkidmarkSkidSound(AudioSource skidSound = null)
	{
		// A passed source replaces the shared skid sound. With no argument, the existing source
		// just gets the global volume and mute settings again.
		if (skidSound != null)
		{
			skidmarks.skidSound = skidSound;
		}
		if (skidmarks.skidSound != null)
		{
			skidmarks.skidSound.volume = ConstDataConfigure.soundValue;
			skidmarks.skidSound.mute = !ConstDataConfigure.soundOn;
			skidmarks.skidSound.loop = true;
		}
	}

	private void InitSkidmarks()
	{
		// Everything below is skipped when no Skidmarks singleton exists.
		skidmarks = Skidmarks.Singleton();
		if (skidmarks != null)
		{
			skidmarks.markWidth = performance.wheelWidth;
			for (int i = 0; i < skidWheels.Length; i++)
			{
				// Wheels with negative local x get sideValue 1 and the others get -1.
				if (skidWheels[i].MyTransform.localPosition.x < 0f)
				{
					skidWheels[i].sideValue = 1;
				}
				else
				{
					skidWheels[i].sideValue = -1;
				}
				skidWheels[i].skidmarks = skidmarks;
				skidWheels[i].radiu = performance.wheelRadiu;
				skidWheels[i].playerCar = this;
				skidWheels[i].ResetSkidmark();
				skidWheels[i].enabled = true;
			}
			InitSkidmarkSkidSound();
		}
	}

	private void InitMotoSound()
	{
		// Starts at the lowest pitch and at zero volume. Update then fades the volume toward
		// soundValue while the game is running.
		motoSoundCurrentPitch = motoSoundPitchRange.x;
		motoSound.mute = !ConstDataConfigure.soundOn;
		motoSound.pitch = motoSoundCurrentPitch;
		motoSound.volume = 0f;
		motoSound.loop = true;
		motoSound.Play();
	}

	/// <summary>
	/// Fills a missing collider from this object and a missing trigger from the child named
	/// RacerBoxTrigger.
	/// </summary>
	public void InitRacerBoxColliderAndTrigger()
	{
		if (racerBoxCollider == null)
		{
			racerBoxCollider = GetComponent<BoxCollider>();
		}
		if (racerBoxCollider != null)
		{
			racerBoxCollider.isTrigger = false;
			if (racerBoxTrigger == null)
			{
				racerBoxTrigger = MyTransform.FindChild("RacerBoxTrigger").GetComponent<BoxCollider>();
			}
			if (racerBoxTrigger != null)
			{
				racerBoxTrigger.isTrigger = true;
				racerBoxTrigger.center = racerBoxCollider.center;
				// The trigger grows by CloseOvertakesMaxPositionOffset on each side in x and z and
				// shrinks by 0.5 in height. Example: size (2, 1.5, 4) with offset 1 becomes (4,
				// 1.0, 6).
				racerBoxTrigger.size = racerBoxCollider.size + (Vector3.right + Vector3.forward) * ConstDataConfigure.CloseOvertakesMaxPositionOffset * 2f - Vector3.up * 0.5f;
			}
			else
			{
				Debug.Log(name + " Racer Trigger is Null");
			}
		}
		else
		{
			Debug.Log(name + "Racer Collider is Null");
		}
	}

	public void InitRacerComponents()
	{
		// Needs a child named Wheels with the four named wheel objects. The frontWheels,
		// rearWheels and skidWheels arrays must hold at least 2 slots, and wheelMeshFilters at
		// least 4, ordered front left, front right, rear left, rear right.
		Transform wheelsRoot = MyTransform.FindChild("Wheels");
		frontWheels[0] = wheelsRoot.FindChild("WheelFrontLeft");
		frontWheels[1] = wheelsRoot.FindChild("WheelFrontRight");
		appearanceRefit.wheelMeshFilters[0] = frontWheels[0].GetComponent<MeshFilter>();
		appearanceRefit.wheelMeshFilters[1] = frontWheels[1].GetComponent<MeshFilter>();
		rearWheels[0] = wheelsRoot.FindChild("WheelRealLeft");
		rearWheels[1] = wheelsRoot.FindChild("WheelRealRight");
		appearanceRefit.wheelMeshFilters[2] = rearWheels[0].GetComponent<MeshFilter>();
		appearanceRefit.wheelMeshFilters[3] = rearWheels[1].GetComponent<MeshFilter>();
		// Only the rear wheels draw skidmarks.
		skidWheels[0] = rearWheels[0].GetComponent<WheelSkidmarks>();
		skidWheels[1] = rearWheels[1].GetComponent<WheelSkidmarks>();
		InitAppearanceRefit();
		ParticleSystem[] bodyParticleSystems = body.gameObject.GetComponentsInChildren<ParticleSystem>();
		List<ParticleSystem> changeGearExhaustList = new List<ParticleSystem>();
		// Only particle systems whose name is exactly ChangeGearExhaust are collected.
		for (int i = 0; i < bodyParticleSystems.Length; i++)
		{
			if (bodyParticleSystems[i].name.Equals("ChangeGearExhaust"))
			{
				changeGearExhaustList.Add(bodyParticleSystems[i]);
			}
		}
		changeGearExhaust = new ParticleSystem[changeGearExhaustList.Count];
		for (int j = 0; j < changeGearExhaustList.Count; j++)
		{
			changeGearExhaust[j] = changeGearExhaustList[j];
		}
	}

	public void InitAppearanceRefit()
	{
		Renderer[] renderers = body.GetComponentsInChildren<Renderer>();
		Debug.Log("Render Length " + renderers.Length);
		// The six lists are rebuilt from scratch. Entry k of bodyMaterial, bodyRenders and
		// bodyMaterialIndexs describe one material slot, and the three window lists work the same
		// way.
		appearanceRefit.bodyMaterial.Clear();
		appearanceRefit.bodyRenders.Clear();
		appearanceRefit.bodyMaterialIndexs.Clear();
		appearanceRefit.windowMaterial.Clear();
		appearanceRefit.windowRenders.Clear();
		appearanceRefit.windowMaterialIndexs.Clear();
		for (int i = 0; i < renderers.Length; i++)
		{
			int racerNumber = 0;
			// Only renderers whose first two name characters parse as an integer are used, and
			// every renderer name must be at least two characters long for Substring to succeed.
			// Example: "07Body" gives 7, so RacerName becomes "Racer7". The last matching renderer
			// decides the name.
			if (int.TryParse(renderers[i].name.Substring(0, 2), out racerNumber))
			{
				performance.RacerName = "Racer" + racerNumber.ToString();
				for (int j = 0; j < renderers[i].sharedMaterials.Length; j++)
				{
					Debug.Log("materials Name -->" + renderers[i].sharedMaterials[j].name);
					// A slot whose name matches both the body and window words is added to both
					// list groups. One renderer can appear once per matching slot.
					if (renderers[i].sharedMaterials[j].name.Contains("body") || renderers[i].sharedMaterials[j].name.Contains("Body") || renderers[i].sharedMaterials[j].name.Contains("BODY") || renderers[i].sharedMaterials[j].name.Contains("hull") || renderers[i].sharedMaterials[j].name.Contains("Hull") || renderers[i].sharedMaterials[j].name.Contains("HULL"))
					{
						appearanceRefit.bodyMaterial.Add(renderers[i].sharedMaterials[j]);
						appearanceRefit.bodyRenders.Add(renderers[i]);
						appearanceRefit.bodyMaterialIndexs.Add(j);
						Debug.Log("Add Body->" + renderers[i].name + " Material ->" + renderers[i].sharedMaterials[j].name + " --> Index " + j);
					}
					if (renderers[i].sharedMaterials[j].name.Contains("window") || renderers[i].sharedMaterials[j].name.Contains("Window"))
					{
						appearanceRefit.windowMaterial.Add(renderers[i].sharedMaterials[j]);
						appearanceRefit.windowRenders.Add(renderers[i]);
						appearanceRefit.windowMaterialIndexs.Add(j);
						Debug.Log("Add Windos->" + renderers[i].name + " Material ->" + renderers[i].sharedMaterials[j].name + " --> Index " + j);
					}
				}
			}
			else
			{
				Debug.Log("Int Parse Error" + renderers[i].name);
			}
		}
	}

	public void InitPropertyLocation()
	{
		// Each call adds a new locationPropertys child object.
		locationPropertyAccessor.Clear();
		Transform locationRoot = new GameObject("locationPropertys").transform;
		locationRoot.parent = MyTransform;
		locationRoot.localPosition = Vector3.zero;
		locationRoot.localRotation = Quaternion.identity;
		locationRoot.localScale = Vector3.one;
		// Markers sit on a 3 by 5 grid over the collider box. x of -1, 0 or 1 means left edge,
		// center or right edge. y of 1 is the front edge, 2 is 30 percent forward, 0 is the
		// center, -2 is 30 percent back and -1 is the rear edge.
		Vector3 size = racerBoxCollider.size;
		width = size.x;
		length = size.z;
		size.x = Mathf.Abs(size.x);
		size.y = Mathf.Abs(size.y);
		size.z = Mathf.Abs(size.z);
		Vector3 center = racerBoxCollider.center;
		PropertyAccessor propertyAccessor = new GameObject("(0, 1)").AddComponent<PropertyAccessor>();
		propertyAccessor.MyTransform.parent = locationRoot;
		propertyAccessor.MyTransform.position = MyTransform.position + MyTransform.right * center.x + MyTransform.forward * (size.z * 0.5f + center.z);
		propertyAccessor.name = GetPropertyLocationArrayIndex(0, 1).ToString();
		locationPropertyAccessor.Add(propertyAccessor);
		propertyAccessor = new GameObject("(0, 2)").AddComponent<PropertyAccessor>();
		propertyAccessor.MyTransform.parent = locationRoot;
		propertyAccessor.MyTransform.position = MyTransform.position + MyTransform.right * center.x + MyTransform.forward * (size.z * 0.3f + center.z);
		propertyAccessor.name = GetPropertyLocationArrayIndex(0, 2).ToString();
		locationPropertyAccessor.Add(propertyAccessor);
		propertyAccessor = new GameObject("(0, 0)").AddComponent<PropertyAccessor>();
		propertyAccessor.MyTransform.parent = locationRoot;
		propertyAccessor.MyTransform.position = MyTransform.position + MyTransform.right * center.x + MyTransform.forward * center.z;
		propertyAccessor.name = GetPropertyLocationArrayIndex(0, 0).ToString();
		locationPropertyAccessor.Add(propertyAccessor);
		propertyAccessor = new GameObject("(0, -2)").AddComponent<PropertyAccessor>();
		propertyAccessor.MyTransform.parent = locationRoot;
		propertyAccessor.MyTransform.position = MyTransform.position + MyTransform.right * center.x + MyTransform.forward * (0f - size.z) * 0.3f + MyTransform.forward * center.z;
		propertyAccessor.name = GetPropertyLocationArrayIndex(0, -2).ToString();
		locationPropertyAccessor.Add(propertyAccessor);
		propertyAccessor = new GameObject("(0, -1)").AddComponent<PropertyAccessor>();
		propertyAccessor.MyTransform.parent = locationRoot;
		propertyAccessor.MyTransform.position = MyTransform.position + MyTransform.right * center.x + MyTransform.forward * ((0f - size.z) * 0.5f + center.z);
		propertyAccessor.name = GetPropertyLocationArrayIndex(0, -1).ToString();
		locationPropertyAccessor.Add(propertyAccessor);
		propertyAccessor = new GameObject("(1, 1)").AddComponent<PropertyAccessor>();
		propertyAccessor.MyTransform.parent = locationRoot;
		propertyAccessor.MyTransform.position = MyTransform.position + MyTransform.right * (size.x * 0.5f + center.x) + MyTransform.forward * (size.z * 0.5f + center.z);
		propertyAccessor.name = GetPropertyLocationArrayIndex(1, 1).ToString();
		locationPropertyAccessor.Add(propertyAccessor);
		propertyAccessor = new GameObject("(1, 2)").AddComponent<PropertyAccessor>();
		propertyAccessor.MyTransform.parent = locationRoot;
		propertyAccessor.MyTransform.position = MyTransform.position + MyTransform.right * (size.x * 0.5f + center.x) + MyTransform.forward * (size.z * 0.3f + center.z);
		propertyAccessor.name = GetPropertyLocationArrayIndex(1, 2).ToString();
		locationPropertyAccessor.Add(propertyAccessor);
		propertyAccessor = new GameObject("(1, 0)").AddComponent<PropertyAccessor>();
		propertyAccessor.MyTransform.parent = locationRoot;
		propertyAccessor.MyTransform.position = MyTransform.position + MyTransform.right * (size.x * 0.5f + center.x) + MyTransform.forward * center.z;
		propertyAccessor.name = GetPropertyLocationArrayIndex(1, 0).ToString();
		locationPropertyAccessor.Add(propertyAccessor);
		propertyAccessor = new GameObject("(1, -2)").AddComponent<PropertyAccessor>();
		propertyAccessor.MyTransform.parent = locationRoot;
		propertyAccessor.MyTransform.position = MyTransform.position + MyTransform.right * (size.x * 0.5f + center.x) + MyTransform.forward * (0f - size.z) * 0.3f + MyTransform.forward * center.z;
		propertyAccessor.name = GetPropertyLocationArrayIndex(1, -2).ToString();
		locationPropertyAccessor.Add(propertyAccessor);
		propertyAccessor = new GameObject("(1, -1)").AddComponent<PropertyAccessor>();
		propertyAccessor.MyTransform.parent = locationRoot;
		propertyAccessor.MyTransform.position = MyTransform.position + MyTransform.right * (size.x * 0.5f + center.x) + MyTransform.forward * ((0f - size.z) * 0.5f + center.z);
		propertyAccessor.name = GetPropertyLocationArrayIndex(1, -1).ToString();
		locationPropertyAccessor.Add(propertyAccessor);
		propertyAccessor = new GameObject("(-1, 1)").AddComponent<PropertyAccessor>();
		propertyAccessor.MyTransform.parent = locationRoot;
		propertyAccessor.MyTransform.position = MyTransform.position + MyTransform.right * ((0f - size.x) * 0.5f + center.x) + MyTransform.forward * (size.z * 0.5f + center.z);
		propertyAccessor.name = GetPropertyLocationArrayIndex(-1, 1).ToString();
		locationPropertyAccessor.Add(propertyAccessor);
		propertyAccessor = new GameObject("(-1, 2)").AddComponent<PropertyAccessor>();
		propertyAccessor.MyTransform.parent = locationRoot;
		propertyAccessor.MyTransform.position = MyTransform.position + MyTransform.right * ((0f - size.x) * 0.5f + center.x) + MyTransform.forward * (size.z * 0.3f + center.z);
		propertyAccessor.name = GetPropertyLocationArrayIndex(-1, 2).ToString();
		locationPropertyAccessor.Add(propertyAccessor);
		propertyAccessor = new GameObject("(-1, 0)").AddComponent<PropertyAccessor>();
		propertyAccessor.MyTransform.parent = locationRoot;
		propertyAccessor.MyTransform.position = MyTransform.position + MyTransform.right * ((0f - size.x) * 0.5f + center.x) + MyTransform.forward * center.z;
		propertyAccessor.name = GetPropertyLocationArrayIndex(-1, 0).ToString();
		locationPropertyAccessor.Add(propertyAccessor);
		propertyAccessor = new GameObject("(-1, -2)").AddComponent<PropertyAccessor>();
		propertyAccessor.MyTransform.parent = locationRoot;
		propertyAccessor.MyTransform.position = MyTransform.position + MyTransform.right * ((0f - size.x) * 0.5f + center.x) + MyTransform.forward * (0f - size.z) * 0.3f + MyTransform.forward * center.z;
		propertyAccessor.name = GetPropertyLocationArrayIndex(-1, -2).ToString();
		locationPropertyAccessor.Add(propertyAccessor);
		propertyAccessor = new GameObject("(-1, -1)").AddComponent<PropertyAccessor>();
		propertyAccessor.MyTransform.parent = locationRoot;
		propertyAccessor.MyTransform.position = MyTransform.position + MyTransform.right * ((0f - size.x) * 0.5f + center.x) + MyTransform.forward * ((0f - size.z) * 0.5f + center.z);
		propertyAccessor.name = GetPropertyLocationArrayIndex(-1, -1).ToString();
		locationPropertyAccessor.Add(propertyAccessor);
		// Each name was set to its computed index, so sorting by name puts every marker at that
		// index. GetLocationPropertyAccessor relies on this order.
		locationPropertyAccessor.Sort((PropertyAccessor a, PropertyAccessor b) => int.Parse(a.name) - int.Parse(b.name));
		for (int i = 0; i < locationPropertyAccessor.Count; i++)
		{
			// All markers are raised by TrafficNpcRaycastHeightOffset after placement.
			locationPropertyAccessor[i].MyTransform.position += Vector3.up * ConstDataConfigure.TrafficNpcRaycastHeightOffset;
		}
	}

	/// <summary>
	/// Returns the smallest XPosition in x and the largest in y, taken over the four corner markers
	/// (±1, ±1). Needs InitPropertyLocation first.
	/// </summary>
	public Vector2 BusyXSpace()
	{
		busySpaceVector.x = float.MaxValue;
		busySpaceVector.y = float.MinValue;
		float xPosition = GetLocationPropertyAccessor(-1, 1).XPosition;
		if (xPosition < busySpaceVector.x)
		{
			busySpaceVector.x = xPosition;
		}
		if (xPosition > busySpaceVector.y)
		{
			busySpaceVector.y = xPosition;
		}
		xPosition = GetLocationPropertyAccessor(1, 1).XPosition;
		if (xPosition < busySpaceVector.x)
		{
			busySpaceVector.x = xPosition;
		}
		if (xPosition > busySpaceVector.y)
		{
			busySpaceVector.y = xPosition;
		}
		xPosition = GetLocationPropertyAccessor(-1, -1).XPosition;
		if (xPosition < busySpaceVector.x)
		{
			busySpaceVector.x = xPosition;
		}
		if (xPosition > busySpaceVector.y)
		{
			busySpaceVector.y = xPosition;
		}
		xPosition = GetLocationPropertyAccessor(1, -1).XPosition;
		if (xPosition < busySpaceVector.x)
		{
			busySpaceVector.x = xPosition;
		}
		if (xPosition > busySpaceVector.y)
		{
			busySpaceVector.y = xPosition;
		}
		return busySpaceVector;
	}

	/// <summary>
	/// Same min and max scan as BusyXSpace, but over the corners' YPosition. It overwrites
	/// busySpaceVector.
	/// </summary>
	public Vector2 BusyYSpace()
	{
		busySpaceVector.x = float.MaxValue;
		busySpaceVector.y = float.MinValue;
		float yPosition = GetLocationPropertyAccessor(-1, 1).YPosition;
		if (yPosition < busySpaceVector.x)
		{
			busySpaceVector.x = yPosition;
		}
		if (yPosition > busySpaceVector.y)
		{
			busySpaceVector.y = yPosition;
		}
		yPosition = GetLocationPropertyAccessor(1, 1).YPosition;
		if (yPosition < busySpaceVector.x)
		{
			busySpaceVector.x = yPosition;
		}
		if (yPosition > busySpaceVector.y)
		{
			busySpaceVector.y = yPosition;
		}
		yPosition = GetLocationPropertyAccessor(-1, -1).YPosition;
		if (yPosition < busySpaceVector.x)
		{
			busySpaceVector.x = yPosition;
		}
		if (yPosition > busySpaceVector.y)
		{
			busySpaceVector.y = yPosition;
		}
		yPosition = GetLocationPropertyAccessor(1, -1).YPosition;
		if (yPosition < busySpaceVector.x)
		{
			busySpaceVector.x = yPosition;
		}
		if (yPosition > busySpaceVector.y)
		{
			busySpaceVector.y = yPosition;
		}
		return busySpaceVector;
	}

	/// <summary>
	/// Valid only for x in -1..1 and y in -2..2, after InitPropertyLocation has sorted the list.
	/// </summary>
	public PropertyAccessor GetLocationPropertyAccessor(int xIndex, int yIndex)
	{
		return locationPropertyAccessor[GetPropertyLocationArrayIndex(xIndex, yIndex)];
	}

	/// <summary>
	/// Maps grid cells to 0..14. y of -1, 0 and 1 give 0-2, 3-5 and 6-8; y of -2 gives 9-11 and y
	/// of 2 gives 12-14. Examples: (1, -1) gives 1 + 2 + 0 - 1 = 2, (0, -2) gives 0 + 2 + 9 - 1 =
	/// 10, and (-1, 2) gives -1 + 2 + 12 - 1 = 12.
	/// </summary>
	public int GetPropertyLocationArrayIndex(int xIndex, int yIndex)
	{
		int oneBasedIndex = 0;
		if (yIndex > 1 || yIndex < -1)
		{
			oneBasedIndex = yIndex <= 1 ? xIndex + 2 + (-yIndex * 2 - 1) * 3 : xIndex + 2 + yIndex * 2 * 3;
		}
		else
		{
			oneBasedIndex = xIndex + 2 + (yIndex + 1) * 3;
		}
		return oneBasedIndex - 1;
	}

	private void Update()
	{
		if (gameControlCenter.currentGameState == GameState.Runing)
		{
			// The volume moves by a fixed 0.01 per frame, so the fade length depends on frame
			// rate.
			motoSound.volume = Mathf.MoveTowards(motoSound.volume, ConstDataConfigure.soundValue, 0.01f);
		}
		else
		{
			motoSound.volume = Mathf.MoveTowards(motoSound.volume, 0f, 0.01f);
		}
		noPowerUploop.volume = motoSound.volume;
		targetChangeGearsSpeed = ConstDataConfigure.GetNextChangeGearsHourSpeed(currentHourSpeed);
		// The target pitch maps speed linearly onto the pitch range, and the pitch moves 0.5 per
		// unscaled second. Example: engineMinSpeed 0, range magnitude 200 and pitch range 0.5 to
		// 1.5 give a target of 1.0 at speed 100.
		motoSoundCurrentPitch = Mathf.MoveTowards(motoSoundCurrentPitch, (currentHourSpeed - performance.engineMinSpeed) / performance.engineSpeedRangeMagnitude * (motoSoundPitchRange.y - motoSoundPitchRange.x) + motoSoundPitchRange.x, 0.5f * Time.unscaledDeltaTime);
		motoSoundCurrentPitch = Mathf.Clamp(motoSoundCurrentPitch, motoSoundPitchRange.x, motoSoundPitchRange.y);
		motoSound.pitch = motoSoundCurrentPitch;
		if (currentHourSpeed < ConstDataConfigure.LowHourSpeedValue)
		{
			inLowSpeedState = true;
		}
		else
		{
			inLowSpeedState = false;
		}
		if (currentHourSpeed >= ConstDataConfigure.HighHourSpeedValue)
		{
			inHighSpeedState = true;
		}
		else
		{
			inHighSpeedState = false;
		}
		if (currentHourSpeed >= performance.engineMaxSpeed - ConstDataConfigure.TopSpeedHourOffset)
		{
			inTopSpeedState = true;
		}
		else
		{
			inTopSpeedState = false;
		}
		// AccelerationFire types show fire while accelerating below top speed, and smoke
		// otherwise.
		if (vehicleExhaustType == ExhaustType.AccelerationFireAndHighSpeedSmoke || vehicleExhaustType == ExhaustType.AccelerationFireAndHighSpeedSmokeWithChangeGear)
		{
			if (!inTopSpeedState && accelerationDir > 0f)
			{
				PlayEngineExhaust(true);
			}
			else
			{
				PlayEngineExhaust(false);
			}
		}
		else if (vehicleExhaustType == ExhaustType.HighSpeedFireAndLowSpeedSmoke || vehicleExhaustType == ExhaustType.HighSpeedFireAndLowSpeedSmokeWithChangeGear)
		{
			// HighSpeedFire types show fire only while accelerating in the close-to-top band and
			// below top speed, and smoke only at low speed. In between, both effects are off.
			if (inCloseTopSpeedState && accelerationDir > 0f && !inTopSpeedState)
			{
				PlayEngineExhaust(true);
			}
			else if (inLowSpeedState)
			{
				PlayEngineExhaust(false);
			}
			else
			{
				ToggleFireExhaust(false);
				ToggleSmokeExhaust(false);
			}
		}
		if (gameControlCenter.dataConfigure.currentRoadType == RoadType.Bidirection)
		{
			// The right edge of the collider (XPosition plus half width plus center offset) must
			// be below zero and the speed above OpposingLaneHourSpeedValue.
			if (XPosition + (racerBoxCollider.size.x / 2f + racerBoxCollider.center.x) < 0f && currentHourSpeed >= ConstDataConfigure.OpposingLaneHourSpeedValue)
			{
				inOpposingLaneState = true;
			}
			else
			{
				inOpposingLaneState = false;
			}
		}
		// Collision push-off only runs while frameLifeCount is positive.
		if (performance.frameLifeCount > 0)
		{
			CollisionListDeal();
		}
		CheckSkidSound();
	}

	private void FixedUpdate()
	{
		if (performance.frameLifeCount > 0)
		{
			// Force is acceleration times mass, so the motor fields act as accelerations. Coasting
			// applies nowelBrakingMotorTorque and levels the body.
			if (ConstDataConfigure.FloatEquleZero(accelerationDir))
			{
				MyRigidbody.AddForce(0f, 0f, performance.nowelBrakingMotorTorque * MyRigidbody.mass);
				inChangeGears = false;
				targetRotationX = 0f;
				Brake(false);
			}
			else if (accelerationDir > 0f)
			{
				MyRigidbody.AddForce(0f, 0f, CurrentAccelerationSpeed * MyRigidbody.mass * accelerationDir);
				// A gear change starts when the whole part of the next gear-change speed equals
				// the whole part of the current speed. Body pitch is not updated during a gear
				// change.
				targetChangeGearsSpeed = ConstDataConfigure.GetChangeGearsHourSpeed(currentHourSpeed);
				if ((int)targetChangeGearsSpeed == (int)currentHourSpeed)
				{
					BeginChangeGears();
				}
				if (!inChangeGears)
				{
					targetRotationX = 0f - performance.bodyRotate.x;
				}
				Brake(false);
			}
			else if (accelerationDir < 0f && ZVelocity > performance.engineMinSpeed / ConstDataConfigure.SecondSpeed2HourSpeed)
			{
				MyRigidbody.AddForce(0f, 0f, performance.brakingMotorTorque * MyRigidbody.mass * accelerationDir);
				inChangeGears = false;
				targetRotationX = performance.bodyRotate.x;
				Brake(true);
			}
			// Holds forward speed between engineMinSpeed and engineMaxSpeed, converted to
			// per-second units.
			ZVelocity = Mathf.Clamp(ZVelocity, performance.engineMinSpeed / ConstDataConfigure.SecondSpeed2HourSpeed, performance.engineMaxSpeed / ConstDataConfigure.SecondSpeed2HourSpeed);
			// Example: HighHourSpeedValue 100 and speed 50 give (0.5 + 1) × 0.5 = 0.75 of
			// handlingMaxSpeed.
			currentMaxSideSpeed = (Mathf.Min(currentHourSpeed / ConstDataConfigure.HighHourSpeedValue, 1f) + 1f) * 0.5f * performance.handlingMaxSpeed;
			if (inChangeGears)
			{
				changeGeraLeftTime -= Time.fixedDeltaTime;
				if (changeGeraLeftTime < 0f)
				{
					EndChangeGears();
				}
			}
			if (ConstDataConfigure.FloatEquleZero(ctrlDir))
			{
				SetStraightControl();
			}
			else if (ctrlDir > 0f)
			{
				// Steering right is allowed only inside the road limit, and only when no road
				// collider is in the trigger or the first one lies at negative x.
				if (XPosition < roadSpaceLimit.y && (triggerInRoad.Count < 1 || triggerInRoad[0].transform.position.x < 0f))
				{
					if (XVelocity < currentMaxSideSpeed * ctrlDir)
					{
						// With traffic in the trigger, force is added so physics can push back;
						// otherwise the side velocity moves straight toward its target.
						if (triggerInList.Count > 0)
						{
							MyRigidbody.AddForce(performance.handlingAddSpeed * MyRigidbody.mass * Mathf.Min(1f, Mathf.Abs(ctrlDir)), 0f, 0f);
						}
						else
						{
							XVelocity = Mathf.MoveTowards(XVelocity, currentMaxSideSpeed * ctrlDir, performance.handlingAddSpeed * Time.fixedDeltaTime);
						}
						XVelocity = Mathf.Clamp(XVelocity, 0f - currentMaxSideSpeed, currentMaxSideSpeed * ctrlDir);
					}
					currentBodyRotation = body.localRotation.eulerAngles;
					currentBodyRotation.x = targetRotationX;
					// The body only rolls while side speed exceeds
					// TrafficNpcCollisionInMinSecondSpeed.
					if (Mathf.Abs(XVelocity) > ConstDataConfigure.TrafficNpcCollisionInMinSecondSpeed)
					{
						currentBodyRotation.z = performance.bodyRotate.z * ctrlDir;
					}
					else
					{
						currentBodyRotation.z = 0f;
					}
					body.localRotation = Quaternion.Lerp(body.localRotation, Quaternion.Euler(currentBodyRotation), performance.rotateSpeed * Time.fixedDeltaTime);
					MyTransform.localRotation = Quaternion.Lerp(MyTransform.localRotation, Quaternion.Euler(Vector3.up * performance.bodyRotate.y * ctrlDir), performance.rotateSpeed * Time.fixedDeltaTime);
					playedHitGuardRailSound = false;
				}
				else
				{
					SetStraightControl(true);
				}
			}
			else if (ctrlDir < 0f)
			{
				// Mirror of the right-hand branch: within the left limit, and no road collider or
				// the first one at positive x.
				if (XPosition > roadSpaceLimit.x && (triggerInRoad.Count < 1 || triggerInRoad[0].transform.position.x > 0f))
				{
					if (XVelocity > currentMaxSideSpeed * ctrlDir)
					{
						if (triggerInList.Count > 0)
						{
							MyRigidbody.AddForce((0f - performance.handlingAddSpeed) * MyRigidbody.mass * Mathf.Min(1f, Mathf.Abs(ctrlDir)), 0f, 0f);
						}
						else
						{
							XVelocity = Mathf.MoveTowards(XVelocity, currentMaxSideSpeed * ctrlDir, performance.handlingAddSpeed * Time.fixedDeltaTime);
						}
						XVelocity = Mathf.Clamp(XVelocity, currentMaxSideSpeed * ctrlDir, currentMaxSideSpeed);
					}
					currentBodyRotation = body.localRotation.eulerAngles;
					currentBodyRotation.x = targetRotationX;
					if (Mathf.Abs(XVelocity) > ConstDataConfigure.TrafficNpcCollisionInMinSecondSpeed)
					{
						currentBodyRotation.z = performance.bodyRotate.z * ctrlDir;
					}
					else
					{
						currentBodyRotation.z = 0f;
					}
					body.localRotation = Quaternion.Lerp(body.localRotation, Quaternion.Euler(currentBodyRotation), performance.rotateSpeed * Time.fixedDeltaTime);
					MyTransform.localRotation = Quaternion.Lerp(MyTransform.localRotation, Quaternion.Euler(Vector3.up * performance.bodyRotate.y * ctrlDir), performance.rotateSpeed * Time.fixedDeltaTime);
					playedHitGuardRailSound = false;
				}
				else
				{
					SetStraightControl(true);
				}
			}
		}
		else
		{
			// With no frames of life left, input is ignored and the vehicle slows by
			// brakingMotorTorque per unscaled second. At or below engineCollisionMinSpeed it stops
			// at once.
			accelerationDir = 0f;
			if (Mathf.Abs(ZVelocity) > performance.engineCollisionMinSpeed)
			{
				Debug.Log("De crease Zvelocity : " + Time.deltaTime);
				ZVelocity = Mathf.MoveTowards(ZVelocity, 0f, performance.brakingMotorTorque * Time.unscaledDeltaTime);
				inChangeGears = false;
				targetRotationX = 0f;
				Brake(true);
			}
			else
			{
				Debug.Log(" MinCollision ZVelocity Zero");
				ZVelocity = 0f;
				Brake(true);
			}
			SetStraightControl(true);
		}
		// 57.29578 converts radians to degrees. Example: 20 units per second on radius 0.4 is 50
		// rad/s, or about 2865°/s.
		wheelRotateSpeed = ZVelocity / performance.wheelRadiu * 57.29578f;
		// Front wheels also yaw in proportion to side speed, reaching maxSteer at
		// handlingMaxSpeed. Spin is wrapped to 0-360.
		frontWheelRotation = new Vector3(frontWheelRotation.x + wheelRotateSpeed * Time.fixedDeltaTime, XVelocity / performance.handlingMaxSpeed * performance.maxSteer, frontWheelRotation.z);
		frontWheelRotation.x = Mathf.Repeat(frontWheelRotation.x, 360f);
		for (int i = 0; i < frontWheels.Length; i++)
		{
			frontWheels[i].localRotation = Quaternion.Euler(frontWheelRotation);
		}
		rearWheelRotation.x += wheelRotateSpeed * Time.fixedDeltaTime;
		rearWheelRotation.x = Mathf.Repeat(rearWheelRotation.x, 360f);
		for (int j = 0; j < rearWheels.Length; j++)
		{
			rearWheels[j].localRotation = Quaternion.Euler(rearWheelRotation);
		}
		// The cameras follow ZPosition minus a fixed offset. A final clamp then keeps the vehicle
		// inside the road limits.
		gameControlCenter.SetCamerasPosition(ZPosition - ConstDataConfigure.racerDistanceOffset);
		XPosition = Mathf.Clamp(XPosition, roadSpaceLimit.x, roadSpaceLimit.y);
	}

	/// <summary>
	/// Eases the body roll and the root yaw back toward zero, and decays side speed at half the
	/// steering rate. When offsetLimit is true, it also snaps XPosition back inside roadSpaceLimit.
	/// </summary>
	public void SetStraightControl(bool offsetLimit = false)
	{
		currentOffsetLimit = offsetLimit;
		currentBodyRotation = body.localRotation.eulerAngles;
		currentBodyRotation.x = targetRotationX;
		currentBodyRotation.z = 0f;
		body.localRotation = Quaternion.Lerp(body.localRotation, Quaternion.Euler(currentBodyRotation), performance.rotateSpeed * Time.fixedDeltaTime);
		MyTransform.localRotation = Quaternion.Lerp(MyTransform.localRotation, Quaternion.Euler(Vector3.zero), performance.rotateSpeed * Time.fixedDeltaTime);
		XVelocity = Mathf.MoveTowards(XVelocity, 0f, performance.handlingAddSpeed * 0.5f * Time.fixedDeltaTime);
		if (offsetLimit)
		{
			XPosition = Mathf.Clamp(XPosition, roadSpaceLimit.x, roadSpaceLimit.y);
		}
	}

	private void PlayHitGuardRailSound()
	{
		// Plays once per contact streak; see playedHitGuardRailSound.
		if (!playedHitGuardRailSound)
		{
			playedHitGuardRailSound = true;
			hitGuardRailSound.pitch = 1f;
			hitGuardRailSound.mute = !ConstDataConfigure.soundOn;
			hitGuardRailSound.volume = ConstDataConfigure.soundValue;
			hitGuardRailSound.loop = false;
			hitGuardRailSound.Play();
		}
	}

	private void PlayHitNpcSound()
	{
		// Unlike the guard-rail sound, this restarts on every call.
		hitNpcSound.pitch = 1f;
		hitNpcSound.mute = !ConstDataConfigure.soundOn;
		hitNpcSound.volume = ConstDataConfigure.soundValue;
		hitNpcSound.loop = false;
		hitNpcSound.Play();
	}

	public void PlayEngineExhaust(bool fireExhaustFlag)
	{
		// Fire and smoke are mutually exclusive: enabling one disables the other.
		if (fireExhaustFlag)
		{
			ToggleFireExhaust(true);
			ToggleSmokeExhaust(false);
		}
		else
		{
			ToggleFireExhaust(false);
			ToggleSmokeExhaust(true);
		}
	}

	public void ToggleFireExhaust(bool playFlag)
	{
		playingFireExhaust = playFlag;
		if (playFlag)
		{
			for (int i = 0; i < fireExhaust.Length; i++)
			{
				if (!fireExhaust[i].isPlaying)
				{
					fireExhaust[i].Play();
				}
			}
			// The clip is borrowed once. The named sound is played through PlaySound, stopped at
			// once, and its clip is copied to the looping source.
			if (noPowerUploop.clip == null)
			{
				AudioObject audioObject = gameControlCenter.dataConfigure.PlaySound("PowerUpLoop");
				if (audioObject != null)
				{
					audioObject.Stop();
					noPowerUploop.clip = audioObject.audio.clip;
					noPowerUploop.loop = true;
					noPowerUploop.Stop();
				}
				else
				{
					Debug.Log("tempItem is null");
				}
			}
			if (!noPowerUploop.isPlaying)
			{
				noPowerUploop.Play();
			}
			return;
		}
		for (int j = 0; j < fireExhaust.Length; j++)
		{
			if (fireExhaust[j].isPlaying)
			{
				fireExhaust[j].Stop();
			}
		}
		if (noPowerUploop.isPlaying)
		{
			noPowerUploop.Stop();
		}
	}

	public void ToggleSmokeExhaust(bool playFlag)
	{
		// Smoke shows only in daytime; at other times a request to play smoke stops it instead.
		if (playFlag && gameControlCenter.dataConfigure.currentTimeType == TimeType.Day)
		{
			for (int i = 0; i < smokeExhaust.Length; i++)
			{
				if (!smokeExhaust[i].isPlaying)
				{
					smokeExhaust[i].Play();
				}
				// Example with the default ranges: engineMinSpeed 0, LowHourSpeedValue 60 and
				// speed 30 give 0.5, so lifetime 1.5 and start speed 1.5. Above 60 both stay at
				// the y values.
				speedLerpPercent = (currentHourSpeed - performance.engineMinSpeed) / (ConstDataConfigure.LowHourSpeedValue - performance.engineMinSpeed);
				smokeExhaust[i].startLifetime = Mathf.Lerp(smokeExhaustLifeTimeRange.x, smokeExhaustLifeTimeRange.y, speedLerpPercent);
				smokeExhaust[i].startSpeed = Mathf.Lerp(smokeExhaustStartSpeedRange.x, smokeExhaustStartSpeedRange.y, speedLerpPercent);
			}
			return;
		}
		for (int j = 0; j < smokeExhaust.Length; j++)
		{
			if (smokeExhaust[j].isPlaying)
			{
				smokeExhaust[j].Stop();
			}
		}
	}

	public void ToggleEngineDamagedSmoke(bool playFlag)
	{
		// Starts or stops every damaged-smoke system, skipping those already in the requested
		// state.
		playingEnginedDamageSmoke = playFlag;
		if (playFlag)
		{
			for (int i = 0; i < engineDamagedSmoke.Length; i++)
			{
				if (!engineDamagedSmoke[i].isPlaying)
				{
					engineDamagedSmoke[i].Play();
				}
			}
			return;
		}
		for (int j = 0; j < engineDamagedSmoke.Length; j++)
		{
			if (engineDamagedSmoke[j].isPlaying)
			{
				engineDamagedSmoke[j].Stop();
			}
		}
	}

	public void FindEngineDamageSmode()
	{
		// Collects every child of Body/BodyPivot/Exhausts whose name contains engineDamagedSmoke.
		// It logs an error if that path is missing.
		Transform exhaustsRoot = transform.FindChild("Body/BodyPivot/Exhausts");
		if (exhaustsRoot != null)
		{
			List<ParticleSystem> damagedSmokeList = new List<ParticleSystem>();
			for (int i = 0; i < exhaustsRoot.childCount; i++)
			{
				if (exhaustsRoot.GetChild(i).name.Contains("engineDamagedSmoke"))
				{
					damagedSmokeList.Add(exhaustsRoot.GetChild(i).gameObject.GetComponent<ParticleSystem>());
				}
			}
			engineDamagedSmoke = damagedSmokeList.ToArray();
		}
		else
		{
			Debug.LogError("Error Target Transform");
		}
	}

	public void BeginChangeGears()
	{
		// Only ExhaustType values ending in WithChangeGear shift gears. The pitch jumps to the
		// middle of its range, and Update then eases it back toward the speed-based target.
		if (!inChangeGears && (vehicleExhaustType == ExhaustType.AccelerationFireAndHighSpeedSmokeWithChangeGear || vehicleExhaustType == ExhaustType.HighSpeedFireAndLowSpeedSmokeWithChangeGear))
		{
			inChangeGears = true;
			motoSoundCurrentPitch = (motoSoundPitchRange.x + motoSoundPitchRange.y) / 2f;
			changeGeraLeftTime = changeGearIntervalTime;
			for (int i = 0; i < changeGearExhaust.Length; i++)
			{
				changeGearExhaust[i].Play();
			}
		}
	}

	public void EndChangeGears()
	{
		inChangeGears = false;
	}

	public void SetLampState(int stateIndex)
	{
		// The int is cast to BeamState. A value matching none of the three handled states is
		// stored but leaves both beams unchanged.
		SetLampState((BeamState)stateIndex);
	}

	public void SetLampState(BeamState stateValue)
	{
		currentBeamState = stateValue;
		if (currentBeamState == BeamState.TurnOff)
		{
			highBeam.SetActive(false);
			lowBeam.SetActive(false);
		}
		else if (currentBeamState == BeamState.LowBeam)
		{
			highBeam.SetActive(false);
			lowBeam.SetActive(true);
		}
		else if (currentBeamState == BeamState.HighBeam)
		{
			highBeam.SetActive(true);
			lowBeam.SetActive(false);
		}
	}

	public void PlayCloseOvertakesHorn()
	{
		// Skipped while closeOvertakeHornLeftTime is positive. Otherwise the horn plays with
		// CloseOvertakesHornProbability and resets the cooldown.
		if (!(closeOvertakeHornLeftTime > 0f))
		{
			if (Random.Range(0f, 1f) < ConstDataConfigure.CloseOvertakesHornProbability)
			{
				closeOvertakeHornLeftTime = ConstDataConfigure.CloseOvertakesHornMinIntervalTime;
				gameControlCenter.dataConfigure.PlaySound("HighSpeedHorn");
			}
		}
	}

	public float GetHurtPercent()
	{
		// Clamps currentHp as a side effect. Example: FullFrame 100 and hp 25 give a hurt value of
		// 0.75.
		currentHp = Mathf.Clamp(currentHp, 0f, performance.FullFrame);
		return (performance.FullFrame - currentHp) / performance.FullFrame;
	}

	public float GetHealthPercent()
	{
		// Same clamp; the example above gives a health value of 0.25.
		currentHp = Mathf.Clamp(currentHp, 0f, performance.FullFrame);
		return currentHp / performance.FullFrame;
	}

	public void Damaged(float damageHp)
	{
		// Damage applies only in the two four-lane modes. Hits of 10 or less cost nothing, and
		// larger hits are tripled: 12 becomes 36.
		if (gameControlCenter.dataConfigure.currentGameMode == GameMode.OneWayFourLane || gameControlCenter.dataConfigure.currentGameMode == GameMode.TwoWayFourLane)
		{
			if (damageHp > 10f)
			{
				damageHp *= 3f;
				Debug.Log("hitted " + damageHp + " frameLifeCount " + performance.frameLifeCount + " currentHp " + currentHp);
				if (performance.frameLifeCount > 0)
				{
					currentHp -= damageHp;
				}
				else
				{
					// With no frames of life left, any large hit zeroes hp, lowers engineMinSpeed
					// to 0.5 and starts the damaged smoke.
					currentHp = 0f;
					performance.engineMinSpeed = 0.5f;
					ToggleEngineDamagedSmoke(true);
				}
				currentHp = Mathf.Clamp(currentHp, 0f, performance.FullFrame);
				// Reaching zero hp ends the game through GameOver(false).
				if (ConstDataConfigure.FloatEquleZero(currentHp))
				{
					gameControlCenter.GameOver(false);
				}
			}
			fullHpState = false;
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		// Only solid colliders count; other trigger volumes are ignored.
		if (TrafficRacerLayersAndTags.IsTrafficNpcLayerCollider(other) && !other.isTrigger)
		{
			triggerInList.Add(other);
		}
		else if (TrafficRacerLayersAndTags.IsRoadCollisionLayerCollider(other) && !other.isTrigger)
		{
			triggerInRoad.Add(other);
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (TrafficRacerLayersAndTags.IsTrafficNpcLayerCollider(other) && !other.isTrigger)
		{
			triggerInList.Remove(other);
			// An overtake counts when a traffic vehicle leaves the trigger behind the racer (lower
			// z) at high speed, outside Casual mode. It may sound the horn and shows the overtake
			// score at the vehicle's x.
			if (currentHourSpeed > ConstDataConfigure.HighHourSpeedValue && other.transform.position.z < ZPosition && gameControlCenter.dataConfigure.currentGameMode != GameMode.Casual)
			{
				PlayCloseOvertakesHorn();
				gameControlCenter.gamePlaymenu.ShowOvertakeScore(other.transform.position.x);
			}
		}
		else if (TrafficRacerLayersAndTags.IsRoadCollisionLayerCollider(other) && !other.isTrigger)
		{
			triggerInRoad.Remove(other);
		}
	}

	private void OnCollisionEnter(Collision collisionInfo)
	{
		if (TrafficRacerLayersAndTags.IsTrafficNpcLayerCollider(collisionInfo.collider))
		{
			TrafficNpc trafficNpc = collisionInfo.gameObject.GetComponent<TrafficNpc>();
			if (trafficNpc == null)
			{
				return;
			}
			collisionInTrafficNpcList.Add(trafficNpc);
			// A vehicle deals damage and shakes the camera on its first contact, or whenever its
			// npcCollision flag is set.
			if (!trafficNpc.hasBeenCollision || trafficNpc.npcCollision)
			{
				Damaged(collisionInfo.relativeVelocity.magnitude * ConstDataConfigure.TrafficNpcHitAggressivity);
				gameControlCenter.racerCamera.ShakeCamera();
			}
			if (!trafficNpc.hasBeenCollision || trafficNpc.npcCollision)
			{
				if (collisionInfo.contacts.Length > 0)
				{
					if (!trafficNpc.hasBeenCollision)
					{
						// On first contact the traffic vehicle is spun: a hit more than 1 unit to
						// its right spins it one way, more than 1 unit to its left the other way.
						// Hits near its center do not spin it.
						if (collisionInfo.contacts[0].point.x > trafficNpc.XPosition + 1f)
						{
							trafficNpc.MyRigidbody.angularVelocity = -Vector3.up * ConstDataConfigure.TrafficNpcHitAngleVelocity(trafficNpc.MyRigidbody.mass, trafficNpc.npcLength);
						}
						else if (collisionInfo.contacts[0].point.x < trafficNpc.XPosition - 1f)
						{
							trafficNpc.MyRigidbody.angularVelocity = Vector3.up * ConstDataConfigure.TrafficNpcHitAngleVelocity(trafficNpc.MyRigidbody.mass, trafficNpc.npcLength);
						}
					}
					// Speed drops by relative impact speed times TrafficNpcHitMinDecreaseVelocity,
					// but never below engineMinSpeed.
					currentHourSpeed = Mathf.Max(currentHourSpeed - collisionInfo.relativeVelocity.magnitude * ConstDataConfigure.TrafficNpcHitMinDecreaseVelocity, performance.engineMinSpeed);
					playparticleSEffect(collisionInfo.contacts[0].point, 1);
				}
			}
			trafficNpc.CollisionEnterDeal();
		}
		else
		{
			if (!TrafficRacerLayersAndTags.IsRoadCollisionLayerCollider(collisionInfo.collider))
			{
				return;
			}
			// Road hits below TrafficNpcCollisionInMinSecondSpeed relative speed make no effect or
			// sound.
			if (collisionInfo.relativeVelocity.magnitude > ConstDataConfigure.TrafficNpcCollisionInMinSecondSpeed)
			{
				if (collisionInfo.contacts.Length > 0)
				{
					playparticleSEffect(collisionInfo.contacts[0].point);
				}
				PlayHitGuardRailSound();
			}
		}
	}

	private void OnCollisionExit(Collision collisionInfo)
	{
		if (TrafficRacerLayersAndTags.IsTrafficNpcLayerCollider(collisionInfo.collider))
		{
			TrafficNpc trafficNpc = collisionInfo.gameObject.GetComponent<TrafficNpc>();
			if (trafficNpc != null)
			{
				// Removes one matching entry, pairing with the Add in OnCollisionEnter.
				collisionInTrafficNpcList.Remove(trafficNpc);
			}
		}
	}

	/// <summary>
	/// typeIndex 1 is a traffic hit, with sound; any other value is a guard-rail hit. Each kind's
	/// effect prefab is loaded and created once, then reused and replayed. The effect is parented
	/// to the racer and moved to the contact point.
	/// </summary>
	public void playparticleSEffect(Vector3 targetPosition, int typeIndex = 0)
	{
		Transform effectTransform;
		if (typeIndex == 1)
		{
			PlayHitNpcSound();
			if (hitNpcParticleSystem == null)
			{
				effectTransform = ((GameObject)Object.Instantiate(Resources.Load(TrafficRacerResourcePath.GetCollisionEffectPrefabName(typeIndex)))).transform;
				hitNpcParticleSystem = effectTransform.gameObject.GetComponent<ParticleSystem>();
			}
			else
			{
				effectTransform = hitNpcParticleSystem.transform;
				hitNpcParticleSystem.Play(true);
			}
		}
		else if (hitGuardParticleSystem == null)
		{
			effectTransform = ((GameObject)Object.Instantiate(Resources.Load(TrafficRacerResourcePath.GetCollisionEffectPrefabName(typeIndex)))).transform;
			hitGuardParticleSystem = effectTransform.gameObject.GetComponent<ParticleSystem>();
		}
		else
		{
			effectTransform = hitGuardParticleSystem.transform;
			hitGuardParticleSystem.Play(true);
		}
		effectTransform.parent = MyTransform;
		effectTransform.position = targetPosition;
	}

	private void CollisionListDeal()
	{
		// Pushes the racer sideways away from any touching vehicle that lies within 45° of
		// straight ahead, while its own side speed is small. Translate moves it in local space at
		// TrafficNpcCollisionInMinSecondSpeed units per second. An exactly equal XPosition gives
		// no push.
		if (collisionInTrafficNpcList.Count > 0)
		{
			int count = collisionInTrafficNpcList.Count;
			for (int i = 0; i < count; i++)
			{
				float angle = Vector3.Angle(MyTransform.forward, collisionInTrafficNpcList[i].MyTransform.position - MyTransform.position);
				if (angle < 45f && Mathf.Abs(XVelocity) < ConstDataConfigure.TrafficNpcCollisionInMinSecondSpeed)
				{
					if (XPosition - collisionInTrafficNpcList[i].XPosition > 0f)
					{
						MyTransform.Translate(ConstDataConfigure.TrafficNpcCollisionInMinSecondSpeed * Time.deltaTime, 0f, 0f);
					}
					else if (XPosition - collisionInTrafficNpcList[i].XPosition < 0f)
					{
						MyTransform.Translate((0f - ConstDataConfigure.TrafficNpcCollisionInMinSecondSpeed) * Time.deltaTime, 0f, 0f);
					}
				}
			}
		}
	}

	private void CheckSkidSound()
	{
		int i = 0;
		// Stops at the first wheel whose hasResetSkid is false. The sound plays if such a wheel
		// exists and the game is running; otherwise it stops.
		for (i = 0; i < skidWheels.Length && skidWheels[i].hasResetSkid; i++)
		{
		}
		if (i >= skidWheels.Length || gameControlCenter.currentGameState != GameState.Runing)
		{
			skidmarks.StopSkidSound();
		}
		else
		{
			skidmarks.PlaySkidSound();
		}
	}
}
