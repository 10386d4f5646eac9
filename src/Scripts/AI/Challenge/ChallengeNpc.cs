/*
 * Drives a challenger vehicle along the road's Z axis from two inputs: `accelerationDir` for
 * throttle and braking, and `ctrlDir` for steering. Setup takes two steps in a fixed order.
 * `CopyDataFromRacer` (called from `Reset`) copies parts and settings from a sibling `Racer`.
 * `Init` then tunes `performance`, picks a body colour, sets lights and sound, and destroys that
 * `Racer`. Each physics step, `FixedUpdate` applies force, clamps speed, steers inside
 * `roadSpaceLimit`, spins the wheels and pushes the vehicle away from traffic it is touching. Each
 * frame, `Update` drives engine sound, speed-state flags and exhaust effects.
 * `InitPropertyLocation` builds the 15 marker points that `CheckForward` and `CheckEitherSide`
 * cast rays from.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengeNpc : PropertyAccessor
{
	public GameControlCenter gameControlCenter;
	public Racer racer;
	public Transform body;
	public AppearanceRefit appearanceRefit;
	public Performance performance;
	/// <summary>
	/// Begin and End flag pairs mark the start and end of field groups: control, engine and wheels,
	/// lights, collider position and states.
	/// </summary>
	public bool FoldFlag_BeginFlag_Control;
	/// <summary>
	/// Steering input. Its sign picks the side, a value `FloatEquleZero` treats as zero means drive
	/// straight, and its size scales both the target side speed and the lean.
	/// </summary>
	public float ctrlDir;
	public bool currentOffsetLimit;
	/// <summary>
	/// Throttle input. Positive pushes forward (unless `forwardBrakeHit`), negative brakes in
	/// proportion to its size, and zero applies `nowelBrakingMotorTorque`.
	/// </summary>
	public float accelerationDir;
	/// <summary>
	/// Recomputed each physics step. It ranges from half of `handlingMaxSpeed` when stopped to all
	/// of it at `HighHourSpeedValue` and above.
	/// </summary>
	public float currentMaxSideSpeed;
	public Vector3 currentBodyRotation;
	/// <summary>
	/// Body pitch the model eases toward: `-bodyRotate.x` while accelerating, `+bodyRotate.x` while
	/// braking, 0 while coasting.
	/// </summary>
	public float targetRotationX;
	/// <summary>
	/// Set by `CheckForward`. While true, the acceleration branch of `FixedUpdate` is skipped, so a
	/// blocked vehicle gets no forward force.
	/// </summary>
	public bool forwardBrakeHit;
	public bool sideBrakeHit;
	public LayerMask raycastLayers;
	public Transform shadowSprite;
	public Vector3 shadowLocalPosition;
	public bool FoldFlag_EndFlag_Control;
	public bool FoldFlag_BeginFlag_EngineAndWheels;
	public bool inChangeGears;
	public Transform racerTransform;
	public Vector3 racerDistance;
	/// <summary>
	/// Distance-based volume from `GetSoundVolume`. `Update` fades `motoSound` toward it, and the
	/// guard rail sound plays at it.
	/// </summary>
	public float soundVolume;
	public AudioSource motoSound;
	public float motoSoundCurrentPitch;
	/// <summary>
	/// Seconds left in the current gear change. `FixedUpdate` counts it down and calls
	/// `EndChangeGears` once it drops below zero.
	/// </summary>
	public float changeGeraLeftTime;
	public ParticleSystem[] changeGearExhaust;
	public ExhaustType vehicleExhaustType;
	public ParticleSystem[] fireExhaust;
	public ParticleSystem[] smokeExhaust;
	/// <summary>
	/// Position of the current speed between `engineMinSpeed` (0) and `LowHourSpeedValue` (1), used
	/// to shape the smoke.
	/// </summary>
	public float speedLerpPercent;
	/// <summary>
	/// Wheel spin in degrees per second, derived from `ZVelocity` and the wheel radius.
	/// </summary>
	public float wheelRotateSpeed;
	/// <summary>
	/// `x` accumulates the wheel spin angle and `y` holds the steer angle; both are written each
	/// physics step.
	/// </summary>
	private Vector3 frontWheelRotation;
	public Transform[] frontWheels;
	public Transform[] rearWheels;
	private Vector3 rearWheelRotation;
	public float targetChangeGearsSpeed;
	public bool FoldFlag_EndFlag_EngineAndWheels;
	public bool FoldFlag_BeginFlag_Lights;

	public GameObject lowBeam;

	public GameObject highBeam;

	public BeamState currentBeamState = BeamState.TurnOff;

	public GameObject[] brakeLights;

	/// <summary>
	/// Cached transforms of `brakeLights`. `Brake` shows a light by scaling it to one and hides it
	/// by scaling it to zero.
	/// </summary>
	public Transform[] brakeLightTransforms;

	/// <summary>
	/// Last state `Brake` applied; `Brake` does nothing when asked for the same state. `Init` sets
	/// this to true before calling `Brake(false)` so the scale-to-zero really runs.
	/// </summary>
	public bool brakeLightFlag;
	public bool FoldFlag_EndFlag_Lights;
	public bool FoldFlag_BeginFlag_ColliderPosition;
	public ParticleSystem hitGuardParticleSystem;
	public ParticleSystem hitNpcParticleSystem;
	public AudioSource hitGuardRailSound;
	/// <summary>
	/// Latch so that one guard rail contact plays its sound once. It is cleared whenever steering
	/// succeeds inside the road limits.
	/// </summary>
	public bool playedHitGuardRailSound;
	public AudioSource hitNpcSound;

	/// <summary>
	/// Taken from the racer's width or from the box collider size. It sets the margins in
	/// `roadSpaceLimit`.
	/// </summary>
	public float npcWidth;

	public float npcLength;

	public BoxCollider challengeNpcBoxCollider;

	/// <summary>
	/// `x` is the lowest and `y` the highest allowed `XPosition`: the road offset limit minus half
	/// the vehicle width. For example, a limit of 5 and a width of 2 give -4 to 4.
	/// </summary>
	public Vector2 roadSpaceLimit;
	public bool FoldFlag_EndFlag_ColliderPosition;
	public bool FoldFlag_BeginFlag_States;
	/// <summary>
	/// The four speed flags are rewritten in `Update`, except `inCloseTopSpeedState`, which only
	/// changes when `CurrentAccelerationSpeed` is read.
	/// </summary>
	public bool inLowSpeedState;
	public bool inHighSpeedState;
	public bool inCloseTopSpeedState;
	public bool inTopSpeedState;
	public bool FoldFlag_EndFlag_States;
	/// <summary>
	/// Length of the most recent ray cast. `CheckForward` and `CheckEitherSide` overwrite it before
	/// casting.
	/// </summary>
	public float tightRayDistance = -1.0f;
	/// <summary>
	/// Pitch for the engine sound: `x` at minimum speed, `y` at the top of the speed range.
	/// </summary>
	public Vector2 motoSoundPitchRange = new Vector2(0.5f, 1.5f);
	public float changeGearIntervalTime = 0.5f;
	/// <summary>
	/// Smoke lifetime and start speed: `x` applies at `engineMinSpeed` and `y` at
	/// `LowHourSpeedValue`, so by default the smoke shrinks from 2 to 1 as speed rises.
	/// </summary>
	public Vector2 smokeExhaustLifeTimeRange = new Vector2(2f, 1f);
	public Vector2 smokeExhaustStartSpeedRange = new Vector2(2f, 1f);

	public float passProbability = 0.1f;
	
	/// <summary>
	/// The 15 marker points around the collider, sorted so that each one's list position equals its
	/// `GetPropertyLocationArrayIndex` value.
	/// </summary>
	public List<PropertyAccessor> locationPropertyAccessor = new List<PropertyAccessor>();
	/// <summary>
	/// When non-empty, steering pushes the rigidbody with forces instead of setting `XVelocity`
	/// directly.
	/// </summary>
	public List<Collider> triggerInList = new List<Collider>();
	/// <summary>
	/// The world X of the first entry decides which side steering is blocked toward: steering right
	/// needs it below 0 and steering left needs it above 0.
	/// </summary>
	public List<Collider> triggerInRoad = new List<Collider>();
	/// <summary>
	/// Traffic NPCs currently touching this vehicle. Entries are added on collision enter and
	/// removed one occurrence at a time on exit, so an NPC entered twice stays listed once after
	/// one exit.
	/// </summary>
	public List<TrafficNpc> collisionInTrafficNpcList = new List<TrafficNpc>();

	/// <summary>
	/// `ZVelocity` is in per-second units; `SecondSpeed2HourSpeed` converts it to hour units, and
	/// the setter divides by the same factor to write back.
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
		}
	}

	/// <summary>
	/// Piecewise engine force. Full torque applies up to the minimum gear-change speed, then falls
	/// linearly to `GetMaxHourSpeedAccelerationPercent` of it at `engineMaxSpeed * (1 -
	/// GetMaxChangeGearsHourSpeedPercent)`. For example, with torque 10, percent 0.4, and the taper
	/// running from 40 to 160, a speed of 100 is halfway, so the factor is 1 - 0.6 * 0.5 = 0.7 and
	/// the result is 7. Reading this property also sets `inCloseTopSpeedState`.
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
			// Above the taper range, the high-speed-fire exhaust types keep full torque and the
			// other types stay at the reduced percentage.
			inCloseTopSpeedState = true;
			if (vehicleExhaustType == ExhaustType.HighSpeedFireAndLowSpeedSmoke || vehicleExhaustType == ExhaustType.HighSpeedFireAndLowSpeedSmokeWithChangeGear)
			{
				return performance.engineAccelerationMotorTorque;
			}
			return performance.engineAccelerationMotorTorque * ConstDataConfigure.GetMaxHourSpeedAccelerationPercent;
		}
	}

	/// <summary>
	/// Fraction of `engineMaxSpeed`. `FixedUpdate` clamps speed to that maximum, so this reaches 1
	/// at top speed.
	/// </summary>
	public float SpeedPercent
	{
		get
		{
			return currentHourSpeed / performance.engineMaxSpeed;
		}
	}

	private void Start()
	{
	}

	/// <summary>
	/// Applies `performance`, including the `bodyColorCurrentIndex` that `Init` chooses just before
	/// calling this, to the model through `appearanceRefit`.
	/// </summary>
	public void RefitChallenger(int challengerIndex)
	{
		appearanceRefit.Refit(performance);
	}

	/// <summary>
	/// Call this after `CopyDataFromRacer`: it still uses `racer` for the lens flare, then destroys
	/// that component. `targetTransform` must be set before `InitMotoSound` runs, because the sound
	/// volume comes from the distance to it.
	/// </summary>
	public void Init(int challengerIndex, Transform targetTransform)
	{
		racerTransform = targetTransform;
		gameControlCenter = GameControlCenter.Singleton();
		racer.ToggleLensFlare(false);
		racer.enabled = false;
		// Runs the challenger at its highest engine level.
		performance.engineCurrentLevel = performance.engineMaxSpeedArray.Length - 1;
		// A challenger with the same `performance.id` as the player's car gets a lower top speed.
		// Both arrays are changed in place, so every `Init` call applies the reduction and the
		// acceleration scaling again.
		if (gameControlCenter.playerCar.performance.id == performance.id)
		{
			performance.engineMaxSpeedArray[performance.engineCurrentLevel] -= ConstDataConfigure.ChallengeNpcEngineMaxSpeedDownRange;
		}
		performance.engineAccelerationSpeedArray[performance.engineCurrentLevel] *= ConstDataConfigure.ChallengeNpcEngineAccelerationScale;
		// `Random.Range(0, n * 100) % n` gives an index from 0 to n - 1. For example, with n = 4
		// it draws from 0 to 399 and keeps the remainder.
		performance.bodyColorCurrentIndex = Random.Range(0, performance.bodyColorGradeArray.Length * 100) % performance.bodyColorGradeArray.Length;
		// For the challenger at the player's current racer index, a colour equal to the player's
		// is shifted by 1 to n - 1 steps and wrapped. For example, with n = 4 and the player on
		// colour 2, the result is 3, 0 or 1. With only one colour, the shift of 1 wraps back to 0.
		if (challengerIndex == gameControlCenter.dataConfigure.currentRacerIndex)
		{
			if (performance.bodyColorCurrentIndex == gameControlCenter.playerCar.performance.bodyColorCurrentIndex)
			{
				performance.bodyColorCurrentIndex += 1 + Random.Range(0, performance.bodyColorGradeArray.Length * 100) % Mathf.Max(1, performance.bodyColorGradeArray.Length - 1);
				performance.bodyColorCurrentIndex %= performance.bodyColorGradeArray.Length;
			}
		}
		else
		{
			performance.bodyColorCurrentIndex = Random.Range(0, performance.bodyColorGradeArray.Length * 100) % performance.bodyColorGradeArray.Length;
		}
		// Unity removes the component at the end of the frame. After this, `CopyDataFromRacer` can
		// no longer read from it.
		Destroy(racer);
		roadSpaceLimit.x = -ConstDataConfigure.RoadOffsetLimit + npcWidth / 2f;
		roadSpaceLimit.y = ConstDataConfigure.RoadOffsetLimit - npcWidth / 2f;
		// The first challenger, when `ChallengerInitInFirstTime` is set, starts at Z 0, in lane -1
		// for Challenge mode or lane 0 otherwise.
		if (challengerIndex == 0 && ConstDataConfigure.ChallengerInitInFirstTime)
		{
			ZPosition = 0f;
			if (gameControlCenter.dataConfigure.currentGameMode == GameMode.Challenge)
			{
				XPosition = ConstDataConfigure.XPosition(-1);
			}
			else
			{
				XPosition = ConstDataConfigure.XPosition(0);
			}
		}
		InitMotoSound();
		RefitChallenger(challengerIndex);
		// Day keeps both beams off; night turns on the high beam. The intensity matches the time
		// of day either way.
		if (gameControlCenter.dataConfigure.currentTimeType == TimeType.Day)
		{
			SetLampState(BeamState.TurnOff);
			highBeam.GetComponent<Light>().intensity = ConstDataConfigure.BeamDayIntensity;
			lowBeam.GetComponent<Light>().intensity = ConstDataConfigure.BeamDayIntensity;
		}
		else
		{
			SetLampState(BeamState.HighBeam);
			highBeam.GetComponent<Light>().intensity = ConstDataConfigure.BeamNightIntensity;
			lowBeam.GetComponent<Light>().intensity = ConstDataConfigure.BeamNightIntensity;
		}
		brakeLightFlag = true;
		Brake(false);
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

	/// <summary>
	/// Unity calls `Reset` in the editor when the component is added or reset, so the copy from the
	/// sibling `Racer` happens at that point.
	/// </summary>
	public void Reset()
	{
		CopyDataFromRacer();
	}

	/// <summary>
	/// Fills this component from the `Racer` on the same object, looked up if the field is empty.
	/// If none is found it only logs, and the `racer.body` read that follows throws.
	/// </summary>
	public void CopyDataFromRacer()
	{
		if (racer == null)
		{
			racer = gameObject.GetComponent<Racer>();
		}
		if (racer == null)
		{
			Debug.Log("Racer is Null");
		}
		// For example, "Racer1" becomes "Challenger1" and then "Challenger".
		name = name.Replace("Racer", "Challenger");
		name = name.Replace("Challenger1", "Challenger");
		body = racer.body;
		performance.Copy(performance, racer.performance);
		appearanceRefit = racer.appearanceRefit;
		motoSound = racer.motoSound;
		motoSoundPitchRange = racer.motoSoundPitchRange;
		changeGearIntervalTime = racer.changeGearIntervalTime;
		changeGearExhaust = racer.changeGearExhaust;
		vehicleExhaustType = racer.vehicleExhaustType;
		fireExhaust = racer.fireExhaust;
		smokeExhaust = racer.smokeExhaust;
		frontWheels = racer.frontWheels;
		// Skid wheels on the racer are switched off so they don't act for this vehicle.
		for (int i = 0; i < racer.skidWheels.Length; i++)
		{
			racer.skidWheels[i].enabled = false;
		}
		rearWheels = racer.rearWheels;
		lowBeam = racer.lowBeam;
		highBeam = racer.highBeam;
		currentBeamState = racer.currentBeamState;
		hitGuardRailSound = racer.hitGuardRailSound;
		hitNpcSound = racer.hitNpcSound;
		challengeNpcBoxCollider = racer.racerBoxCollider;
		brakeLights = racer.brakeLights;
		// The transform cache is rebuilt to match `brakeLights` one-to-one, in the same order.
		brakeLightTransforms = new Transform[brakeLights.Length];
		for (int j = 0; j < brakeLights.Length; j++)
		{
			brakeLightTransforms[j] = brakeLights[j].transform;
		}

		npcWidth = racer.width;
		npcLength = racer.length;


		// This assignment shares the racer's list object, so a later `InitPropertyLocation` clears
		// that same list.
		locationPropertyAccessor = racer.locationPropertyAccessor;
	}

	/// <summary>
	/// Starts the looped engine sound at the lowest pitch, with a volume based on the distance to
	/// `racerTransform` and muting that follows `soundOn`.
	/// </summary>
	private void InitMotoSound()
	{
		soundVolume = ConstDataConfigure.GetSoundVolume(racerTransform.position - MyTransform.position);
		motoSound.volume = soundVolume;
		motoSoundCurrentPitch = motoSoundPitchRange.x;
		motoSound.mute = !ConstDataConfigure.soundOn;
		motoSound.pitch = motoSoundCurrentPitch;
		motoSound.loop = true;
		motoSound.Play();
	}

	/// <summary>
	/// Runs every frame. The volume moves at most 0.01 per frame toward the distance volume while
	/// the game is running, and toward 0 otherwise.
	/// </summary>
	private void Update()
	{
		soundVolume = ConstDataConfigure.GetSoundVolume(racerTransform.position - MyTransform.position);
		if (gameControlCenter.currentGameState == GameState.Runing)
		{
			motoSound.volume = Mathf.MoveTowards(motoSound.volume, soundVolume, 0.01f);
		}
		else
		{
			motoSound.volume = Mathf.MoveTowards(motoSound.volume, 0f, 0.01f);
		}
		targetChangeGearsSpeed = ConstDataConfigure.GetNextChangeGearsHourSpeed(currentHourSpeed);
		// The target pitch maps speed linearly into `motoSoundPitchRange`. With the default 0.5 to
		// 1.5, a speed halfway through `engineSpeedRangeMagnitude` above `engineMinSpeed` targets
		// 1.0. Pitch moves at most `0.5 * fixedDeltaTime` per call and is then clamped to the
		// range.
		motoSoundCurrentPitch = Mathf.MoveTowards(motoSoundCurrentPitch, (ZVelocity - performance.engineMinSpeed) / performance.engineSpeedRangeMagnitude * (motoSoundPitchRange.y - motoSoundPitchRange.x) + motoSoundPitchRange.x, 0.5f * Time.fixedDeltaTime);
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
		// Top speed is a band of width `TopSpeedHourOffset` just below `engineMaxSpeed`.
		if (currentHourSpeed >= performance.engineMaxSpeed - ConstDataConfigure.TopSpeedHourOffset)
		{
			inTopSpeedState = true;
		}
		else
		{
			inTopSpeedState = false;
		}
		// Acceleration-fire types show fire while accelerating below top speed and smoke
		// otherwise. High-speed-fire types show fire while accelerating at high speed below top,
		// smoke at low speed, and nothing in between.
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
			if (inHighSpeedState && accelerationDir > 0f && !inTopSpeedState)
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
	}

	/// <summary>
	/// Fire and smoke are kept mutually exclusive: turning one on turns the other off.
	/// </summary>
	public void PlayEngineExhaust(bool fireExhaustFlag)
	{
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

	/// <summary>
	/// Checking `isPlaying` keeps repeated calls from restarting a running system or stopping a
	/// stopped one.
	/// </summary>
	public void ToggleFireExhaust(bool playFlag)
	{
		if (playFlag)
		{
			for (int i = 0; i < fireExhaust.Length; i++)
			{
				if (!fireExhaust[i].isPlaying)
				{
					fireExhaust[i].Play();
				}
			}
		}
		else
		{
			for (int j = 0; j < fireExhaust.Length; j++)
			{
				if (fireExhaust[j].isPlaying)
				{
					fireExhaust[j].Stop();
				}
			}
		}
	}

	/// <summary>
	/// Smoke only plays in daytime; at night a play request stops it instead.
	/// </summary>
	public void ToggleSmokeExhaust(bool playFlag)
	{
		if (playFlag && gameControlCenter.dataConfigure.currentTimeType == TimeType.Day)
		{
			for (int i = 0; i < smokeExhaust.Length; i++)
			{
				if (!smokeExhaust[i].isPlaying)
				{
					smokeExhaust[i].Play();
				}
				// `Mathf.Lerp` clamps its factor to 0–1. For example, with `engineMinSpeed` 20 and
				// `LowHourSpeedValue` 60, a speed of 40 gives 0.5, which makes the default
				// lifetime 1.5 and start speed 1.5.
				speedLerpPercent = (currentHourSpeed - performance.engineMinSpeed) / (ConstDataConfigure.LowHourSpeedValue - performance.engineMinSpeed);
				smokeExhaust[i].startLifetime = Mathf.Lerp(smokeExhaustLifeTimeRange.x, smokeExhaustLifeTimeRange.y, speedLerpPercent);
				smokeExhaust[i].startSpeed = Mathf.Lerp(smokeExhaustStartSpeedRange.x, smokeExhaustStartSpeedRange.y, speedLerpPercent);
			}
		}
		else
		{
			for (int j = 0; j < smokeExhaust.Length; j++)
			{
				if (smokeExhaust[j].isPlaying)
				{
					smokeExhaust[j].Stop();
				}
			}
		}
	}

	/// <summary>
	/// Order matters: longitudinal force first, then the speed clamp, side-speed cap, gear timer,
	/// steering and wheels. `CollisionListDeal` comes last so it works from this step's position.
	/// </summary>
	private void FixedUpdate()
	{
		if (ConstDataConfigure.FloatEquleZero(accelerationDir))
		{
			// Force is scaled by mass, so each torque value acts as an acceleration whatever the
			// rigidbody's mass.
			MyRigidbody.AddForce(0f, 0f, performance.nowelBrakingMotorTorque * MyRigidbody.mass);
			inChangeGears = false;
			targetRotationX = 0f;
			Brake(false);
		}
		else if (accelerationDir > 0f && !forwardBrakeHit)
		{
			MyRigidbody.AddForce(0f, 0f, CurrentAccelerationSpeed * MyRigidbody.mass * accelerationDir);
			// A gear change starts when the integer part of the current speed equals the change
			// speed returned here. For example, 80.7 and 80.2 both truncate to 80.
			targetChangeGearsSpeed = ConstDataConfigure.GetChangeGearsHourSpeed(currentHourSpeed);
			if ((int)targetChangeGearsSpeed == (int)currentHourSpeed)
			{
				BeginChangeGears();
			}
			// During a gear change the body pitch target is left unchanged.
			if (!inChangeGears)
			{
				targetRotationX = -performance.bodyRotate.x;
			}
			Brake(false);
		}
		else if (accelerationDir < 0f)
		{
			// Braking is scaled by `accelerationDir`, so a half press gives half the force.
			MyRigidbody.AddForce(0f, 0f, performance.brakingMotorTorque * MyRigidbody.mass * accelerationDir);
			inChangeGears = false;
			targetRotationX = performance.bodyRotate.x;
			Brake(true);
		}
		// The limits are in hour units, so they are converted to per-second units before clamping
		// `ZVelocity`.
		ZVelocity = Mathf.Clamp(ZVelocity, performance.engineMinSpeed / ConstDataConfigure.SecondSpeed2HourSpeed, performance.engineMaxSpeed / ConstDataConfigure.SecondSpeed2HourSpeed);
		// For example, at half of `HighHourSpeedValue` this is (0.5 + 1) * 0.5 = 0.75 of
		// `handlingMaxSpeed`.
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
			// Steering right is allowed only below the right limit and when no road trigger is
			// recorded or the first one lies at negative world X.
			if (XPosition < roadSpaceLimit.y && (triggerInRoad.Count < 1 || triggerInRoad[0].transform.position.x < 0f))
			{
				// Side speed only builds while it is below the target `currentMaxSideSpeed *
				// ctrlDir`.
				if (XVelocity < currentMaxSideSpeed * ctrlDir)
				{
					if (triggerInList.Count > 0)
					{
						MyRigidbody.AddForce(performance.handlingAddSpeed * MyRigidbody.mass * Mathf.Min(1, Mathf.Abs(ctrlDir) * 4), 0f, 0f);
						MyRigidbody.AddForce(performance.handlingAddSpeed * MyRigidbody.mass * Mathf.Min(1, Mathf.Abs(ctrlDir)), 0f, 0f);
					}
					else
					{
						// Without triggers, the side speed moves directly toward the target at
						// `handlingAddSpeed` per second.
						XVelocity = Mathf.MoveTowards(XVelocity, currentMaxSideSpeed * ctrlDir, performance.handlingAddSpeed * Time.fixedDeltaTime);
					}
					// Caps side speed between `-currentMaxSideSpeed` and the target for this
					// input.
					XVelocity = Mathf.Clamp(XVelocity, -currentMaxSideSpeed, currentMaxSideSpeed * ctrlDir);
				}
				// The body lean (Z) and whole-vehicle yaw (Y) follow `ctrlDir` only while sideways
				// motion exceeds the threshold, easing at `rotateSpeed * fixedDeltaTime` per step.
				if (Mathf.Abs(XVelocity) > ConstDataConfigure.TrafficNpcCollisionInMinSecondSpeed)
				{
					currentBodyRotation = body.localRotation.eulerAngles;
					currentBodyRotation.x = targetRotationX;
					currentBodyRotation.z = performance.bodyRotate.z * ctrlDir;
					body.localRotation = Quaternion.Lerp(body.localRotation, Quaternion.Euler(currentBodyRotation), performance.rotateSpeed * Time.fixedDeltaTime);
					MyTransform.localRotation = Quaternion.Lerp(MyTransform.localRotation, Quaternion.Euler(Vector3.up * performance.bodyRotate.y * ctrlDir), performance.rotateSpeed * Time.fixedDeltaTime);
				}
				playedHitGuardRailSound = false;
			}
			else
			{
				// At the limit or when blocked, the vehicle straightens and `XPosition` is clamped
				// back inside `roadSpaceLimit`.
				SetStraightControl(true);
			}
		}
		else if (ctrlDir < 0f)
		{
			// Mirror of the right-hand branch: the lower limit applies, and the first road trigger
			// must lie at positive world X.
			if (XPosition > roadSpaceLimit.x && (triggerInRoad.Count < 1 || triggerInRoad[0].transform.position.x > 0f))
			{
				if (XVelocity > currentMaxSideSpeed * ctrlDir)
				{
					if (triggerInList.Count > 0)
					{
						MyRigidbody.AddForce(-performance.handlingAddSpeed * MyRigidbody.mass * Mathf.Min(1, Mathf.Abs(ctrlDir)), 0f, 0f);
					}
					else
					{
						XVelocity = Mathf.MoveTowards(XVelocity, currentMaxSideSpeed * ctrlDir, performance.handlingAddSpeed * Time.fixedDeltaTime);
					}
					XVelocity = Mathf.Clamp(XVelocity, currentMaxSideSpeed * ctrlDir, currentMaxSideSpeed);
				}
				if (Mathf.Abs(XVelocity) > ConstDataConfigure.TrafficNpcCollisionInMinSecondSpeed)
				{
					currentBodyRotation = body.localRotation.eulerAngles;
					currentBodyRotation.x = targetRotationX;
					currentBodyRotation.z = performance.bodyRotate.z * ctrlDir;
					body.localRotation = Quaternion.Lerp(body.localRotation, Quaternion.Euler(currentBodyRotation), performance.rotateSpeed * Time.fixedDeltaTime);
					MyTransform.localRotation = Quaternion.Lerp(MyTransform.localRotation, Quaternion.Euler(Vector3.up * performance.bodyRotate.y * ctrlDir), performance.rotateSpeed * Time.fixedDeltaTime);
				}
				playedHitGuardRailSound = false;
			}
			else
			{
				SetStraightControl(true);
			}
		}
		// `ZVelocity` divided by the wheel radius gives radians per second, and 57.2957764
		// converts that to degrees. For example, 10 / 0.5 = 20 rad/s, about 1146 degrees per
		// second.
		wheelRotateSpeed = ZVelocity / performance.wheelRadiu * 57.2957764f;
		// The front wheel steer angle is side speed as a fraction of `handlingMaxSpeed`, times
		// `maxSteer`.
		frontWheelRotation = new Vector3(frontWheelRotation.x + wheelRotateSpeed * Time.fixedDeltaTime, XVelocity / performance.handlingMaxSpeed * performance.maxSteer, frontWheelRotation.z);
		// `Repeat` keeps the spin angle within 0–360 so the accumulated value does not keep
		// growing.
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
		CollisionListDeal();
	}

	/// <summary>
	/// Scales the brake lights only when the requested state differs from `brakeLightFlag`.
	/// </summary>
	public void Brake(bool flag)
	{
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

	/// <summary>
	/// Eases the lean and yaw back to zero and decays side speed at half of `handlingAddSpeed` per
	/// second. When `offsetLimit` is true, it also clamps `XPosition` into the road limits.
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

	/// <summary>
	/// The latch limits this sound to once per contact until steering clears it. The volume follows
	/// distance through `soundVolume`.
	/// </summary>
	private void PlayHitGuardRailSound()
	{
		if (playedHitGuardRailSound)
		{
			return;
		}
		playedHitGuardRailSound = true;
		hitGuardRailSound.pitch = 1f;
		hitGuardRailSound.mute = !ConstDataConfigure.soundOn;
		hitGuardRailSound.volume = soundVolume;
		hitGuardRailSound.loop = false;
		hitGuardRailSound.Play();
	}

	/// <summary>
	/// Unlike the guard rail sound, this one has no latch and uses the global `soundValue` as its
	/// volume.
	/// </summary>
	private void PlayHitNpcSound()
	{
		hitNpcSound.pitch = 1f;
		hitNpcSound.mute = !ConstDataConfigure.soundOn;
		hitNpcSound.volume = ConstDataConfigure.soundValue;
		hitNpcSound.loop = false;
		hitNpcSound.Play();
	}

	/// <summary>
	/// Only the two `WithChangeGear` exhaust types change gear. A call during an ongoing change is
	/// ignored, so the timer is not restarted.
	/// </summary>
	public void BeginChangeGears()
	{
        if (inChangeGears)
        {
            return;
        }
        if (vehicleExhaustType != ExhaustType.AccelerationFireAndHighSpeedSmokeWithChangeGear && vehicleExhaustType != ExhaustType.HighSpeedFireAndLowSpeedSmokeWithChangeGear)
        {
            return;
        }
        inChangeGears = true;
        changeGeraLeftTime = changeGearIntervalTime;
        for (int i = 0; i < changeGearExhaust.Length; i++)
        {
            changeGearExhaust[i].Play();
        }
	}

	/// <summary>
	/// Only clears the flag; the `changeGearExhaust` bursts are not stopped here.
	/// </summary>
	public void EndChangeGears()
	{
		inChangeGears = false;
	}

	/// <summary>
	/// Casts the integer to `BeamState`. A value other than the three handled states updates
	/// `currentBeamState` but leaves both lights as they were.
	/// </summary>
	public void SetLampState(int stateIndex)
	{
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

	/// <summary>
	/// Builds a 3 × 5 grid of markers under a new child object. Columns are -1 (left edge), 0
	/// (centre) and 1 (right edge) of the box collider. Rows are -1 (rear edge), -2 (30% back), 0
	/// (centre), 2 (30% forward) and 1 (front edge). Positions are computed from the current world
	/// pose, and the markers then follow as children.
	/// </summary>
	public void InitPropertyLocation()
	{
		locationPropertyAccessor.Clear();
		Transform parentTransform = new GameObject("locationPropertys").transform;
		parentTransform.parent = MyTransform;
		Vector3 tpSize = challengeNpcBoxCollider.size;
		// Width and length are stored from the raw collider size, before the absolute values below
		// are taken.
		npcWidth = tpSize.x;
		npcLength = tpSize.z;
		// Absolute sizes keep every edge offset on its intended side of the collider centre.
		tpSize.x = Mathf.Abs(tpSize.x);
		tpSize.y = Mathf.Abs(tpSize.y);
		tpSize.z = Mathf.Abs(tpSize.z);
		Vector3 tpCenter = challengeNpcBoxCollider.center;
		PropertyAccessor tp = null;
		// CENTER 1
		tp = new GameObject("(0, 1)").AddComponent<PropertyAccessor>();
		tp.MyTransform.parent = parentTransform;
		tp.MyTransform.position = MyTransform.position + MyTransform.right * (tpCenter.x) + MyTransform.forward * (tpSize.z * 0.5f + tpCenter.z);
		tp.name = GetPropertyLocationArrayIndex(0, 1).ToString();
		locationPropertyAccessor.Add(tp);
		// CENTER 2
		tp = new GameObject("(0, 2)").AddComponent<PropertyAccessor>();
		tp.MyTransform.parent = parentTransform;
		tp.MyTransform.position = MyTransform.position + MyTransform.right * (tpCenter.x) + MyTransform.forward * (tpSize.z * 0.3f + tpCenter.z);
		tp.name = GetPropertyLocationArrayIndex(0, 2).ToString();
		locationPropertyAccessor.Add(tp);
		// CENTER 0
		tp = new GameObject("(0, 0)").AddComponent<PropertyAccessor>();
		tp.MyTransform.parent = parentTransform;
		tp.MyTransform.position = MyTransform.position + MyTransform.right * (tpCenter.x) + MyTransform.forward * (tpCenter.z);
		tp.name = GetPropertyLocationArrayIndex(0, 0).ToString();
		locationPropertyAccessor.Add(tp);
		// CENTER -2
		tp = new GameObject("(0, -2)").AddComponent<PropertyAccessor>();
		tp.MyTransform.parent = parentTransform;
		tp.MyTransform.position = MyTransform.position + MyTransform.right * (tpCenter.x) + MyTransform.forward * (-tpSize.z * 0.3f + tpCenter.z);
		tp.name = GetPropertyLocationArrayIndex(0, -2).ToString();
		locationPropertyAccessor.Add(tp);
		// CENTER -1
		tp = new GameObject("(0, -1)").AddComponent<PropertyAccessor>();
		tp.MyTransform.parent = parentTransform;
		tp.MyTransform.position = MyTransform.position + MyTransform.right * (tpCenter.x) + MyTransform.forward * (-tpSize.z * 0.5f + tpCenter.z);
		tp.name = GetPropertyLocationArrayIndex(0, -1).ToString();
		locationPropertyAccessor.Add(tp);
		//-----RIGHT----
		// RIGHT 1
		tp = new GameObject("(1, 1)").AddComponent<PropertyAccessor>();
		tp.MyTransform.parent = parentTransform;
		tp.MyTransform.position = MyTransform.position + MyTransform.right * (tpSize.x * 0.5f + tpCenter.x) + MyTransform.forward * (tpSize.z * 0.5f + tpCenter.z);
		tp.name = GetPropertyLocationArrayIndex(1, 1).ToString();
		locationPropertyAccessor.Add(tp);
		// RIGHT 2
		tp = new GameObject("(1, 2)").AddComponent<PropertyAccessor>();
		tp.MyTransform.parent = parentTransform;
		tp.MyTransform.position = MyTransform.position + MyTransform.right * (tpSize.x * 0.5f + tpCenter.x) + MyTransform.forward * (tpSize.z * 0.3f + tpCenter.z);
		tp.name = GetPropertyLocationArrayIndex(1, 2).ToString();
		locationPropertyAccessor.Add(tp);
		// RIGHT 0
		tp = new GameObject("(1, 0)").AddComponent<PropertyAccessor>();
		tp.MyTransform.parent = parentTransform;
		tp.MyTransform.position = MyTransform.position + MyTransform.right * (tpSize.x * 0.5f + tpCenter.x) + MyTransform.forward * (tpCenter.z);
		tp.name = GetPropertyLocationArrayIndex(1, 0).ToString();
		locationPropertyAccessor.Add(tp);
		// RIGHT -2
		tp = new GameObject("(1, -2)").AddComponent<PropertyAccessor>();
		tp.MyTransform.parent = parentTransform;
		tp.MyTransform.position = MyTransform.position + MyTransform.right * (tpSize.x * 0.5f + tpCenter.x) + MyTransform.forward * (-tpSize.z * 0.3f + tpCenter.z);
		tp.name = GetPropertyLocationArrayIndex(1, -2).ToString();
		locationPropertyAccessor.Add(tp);
		// RIGHT -1
		tp = new GameObject("(1, -1)").AddComponent<PropertyAccessor>();
		tp.MyTransform.parent = parentTransform;
		tp.MyTransform.position = MyTransform.position + MyTransform.right * (tpSize.x * 0.5f + tpCenter.x) + MyTransform.forward * (-tpSize.z * 0.5f + tpCenter.z);
		tp.name = GetPropertyLocationArrayIndex(1, -1).ToString();
		locationPropertyAccessor.Add(tp);
		//-----LEFT----
		// LEFT 1
		tp = new GameObject("(-1, 1)").AddComponent<PropertyAccessor>();
		tp.MyTransform.parent = parentTransform;
		tp.MyTransform.position = MyTransform.position + MyTransform.right * (-tpSize.x * 0.5f + tpCenter.x) + MyTransform.forward * (tpSize.z * 0.5f + tpCenter.z);
		tp.name = GetPropertyLocationArrayIndex(-1, 1).ToString();
		locationPropertyAccessor.Add(tp);
		// LEFT 2
		tp = new GameObject("(-1, 2)").AddComponent<PropertyAccessor>();
		tp.MyTransform.parent = parentTransform;
		tp.MyTransform.position = MyTransform.position + MyTransform.right * (-tpSize.x * 0.5f + tpCenter.x) + MyTransform.forward * (tpSize.z * 0.3f + tpCenter.z);
		tp.name = GetPropertyLocationArrayIndex(-1, 2).ToString();
		locationPropertyAccessor.Add(tp);
		// LEFT 0
		tp = new GameObject("(-1, 0)").AddComponent<PropertyAccessor>();
		tp.MyTransform.parent = parentTransform;
		tp.MyTransform.position = MyTransform.position + MyTransform.right * (-tpSize.x * 0.5f + tpCenter.x) + MyTransform.forward * (tpCenter.z);
		tp.name = GetPropertyLocationArrayIndex(-1, 0).ToString();
		locationPropertyAccessor.Add(tp);
		// LEFT -2
		tp = new GameObject("(-1, -2)").AddComponent<PropertyAccessor>();
		tp.MyTransform.parent = parentTransform;
		tp.MyTransform.position = MyTransform.position + MyTransform.right * (-tpSize.x * 0.5f + tpCenter.x) + MyTransform.forward * (-tpSize.z * 0.3f + tpCenter.z);
		tp.name = GetPropertyLocationArrayIndex(-1, -2).ToString();
		locationPropertyAccessor.Add(tp);
		// LEFT -1
		tp = new GameObject("(-1, -1)").AddComponent<PropertyAccessor>();
		tp.MyTransform.parent = parentTransform;
		tp.MyTransform.position = MyTransform.position + MyTransform.right * (-tpSize.x * 0.5f + tpCenter.x) + MyTransform.forward * (-tpSize.z * 0.5f + tpCenter.z);
		tp.name = GetPropertyLocationArrayIndex(-1, -1).ToString();
		locationPropertyAccessor.Add(tp);
		// Each marker is named by its array index, so a numeric sort makes the list position equal
		// that index.
		locationPropertyAccessor.Sort((PropertyAccessor a, PropertyAccessor b) => int.Parse(a.name) - int.Parse(b.name));
	}

	/// <summary>
	/// Needs the list built by `InitPropertyLocation` (or copied from the racer in the same order).
	/// An index outside 0–14 throws.
	/// </summary>
	public PropertyAccessor GetLocationPropertyAccessor(int xIndex, int yIndex)
	{
		return locationPropertyAccessor[GetPropertyLocationArrayIndex(xIndex, yIndex)];
	}

	/// <summary>
	/// Maps a column x (-1..1) and row y (-1, 0, 1, -2, 2) to an index: x + 1 plus 3 times the row
	/// slot, where the slots are 0, 1, 2, 3, 4 in that row order. For example, (1, 1) gives 8, (0,
	/// -2) gives 10 and (-1, 2) gives 12.
	/// </summary>
	public int GetPropertyLocationArrayIndex(int xIndex, int yIndex)
	{
		int tpIndex = 0;
		if (yIndex > 1 || yIndex < -1)
		{
			if (yIndex > 1)
			{
				tpIndex = xIndex + 2 + yIndex * 2 * 3;
			}
			else
			{
				tpIndex = xIndex + 2 + (-yIndex * 2 - 1) * 3;
			}
		}
		else
		{
			tpIndex = xIndex + 2 + (yIndex + 1) * 3;
		}
		return tpIndex - 1;
	}

	/// <summary>
	/// Casts up to three rays forward from the front-right, front-centre and front-left markers.
	/// Hits on racer-layer colliders are ignored. The first valid hit slows the vehicle through
	/// `ForwardBrake` and returns true. The flag is reset first, so a clear path releases the
	/// acceleration block.
	/// </summary>
	public bool CheckForward()
	{
		forwardBrakeHit = false;
		RaycastHit tpRaycastHitInfo;
		tightRayDistance = ConstDataConfigure.TrafficNpcRaycastForwardDistance;
		Vector3 tpCenterPosition = GetLocationPropertyAccessor(1, 1).MyTransform.position + Vector3.up * ConstDataConfigure.TrafficNpcRaycastHeightOffset;
		Vector3 tpHitDistanceVector = Vector3.zero;
		if (Physics.Raycast(tpCenterPosition, MyTransform.forward, out tpRaycastHitInfo, tightRayDistance, raycastLayers.value) && CheckRaycastHit(tpRaycastHitInfo.collider))
		{
			tpHitDistanceVector = tpRaycastHitInfo.point - tpCenterPosition;
			ForwardBrake(tightRayDistance, tpHitDistanceVector);
			forwardBrakeHit = true;
			return forwardBrakeHit;
		}
		tpCenterPosition = GetLocationPropertyAccessor(0, 1).MyTransform.position + Vector3.up * ConstDataConfigure.TrafficNpcRaycastHeightOffset;
		if (Physics.Raycast(tpCenterPosition, MyTransform.forward, out tpRaycastHitInfo, tightRayDistance, raycastLayers.value) && CheckRaycastHit(tpRaycastHitInfo.collider))
		{
			tpHitDistanceVector = tpRaycastHitInfo.point - tpCenterPosition;
			ForwardBrake(tightRayDistance, tpHitDistanceVector);
			forwardBrakeHit = true;
			return forwardBrakeHit;
		}
		tpCenterPosition = GetLocationPropertyAccessor(-1, 1).MyTransform.position + Vector3.up * ConstDataConfigure.TrafficNpcRaycastHeightOffset;
		if (Physics.Raycast(tpCenterPosition, MyTransform.forward, out tpRaycastHitInfo, tightRayDistance, raycastLayers.value) && CheckRaycastHit(tpRaycastHitInfo.collider))
		{
			tpHitDistanceVector = tpRaycastHitInfo.point - tpCenterPosition;
			ForwardBrake(tightRayDistance, tpHitDistanceVector);
			forwardBrakeHit = true;
			return forwardBrakeHit;
		}
		return forwardBrakeHit;
	}

	/// <summary>
	/// Braking grows as the obstacle gets closer. Beyond 75% of the ray length the factor is 0.2;
	/// beyond 50% it is 0.5, beyond 25% it is 1, beyond 12.5% it is 4 and beyond 6.25% it is 16.
	/// Nearer than 6.25%, nothing is removed. Each factor is also scaled by `checkDistance /
	/// max(TrafficNpcRaycastMinDistance, distance)`. For example, with a ray length of 20 and a hit
	/// at 4, the factor is 4 * 5 = 20 times `TrafficNpcBrakeSecondSpeed` per second.
	/// </summary>
	public void ForwardBrake(float checkDistance, Vector3 hitDistanceVector)
	{
		if (hitDistanceVector.magnitude > checkDistance * 0.75f)
		{
			ZVelocity -= ConstDataConfigure.TrafficNpcBrakeSecondSpeed * 0.2f * (checkDistance / Mathf.Max(ConstDataConfigure.TrafficNpcRaycastMinDistance, hitDistanceVector.magnitude)) * Time.fixedDeltaTime;
		}
		else if (hitDistanceVector.magnitude > checkDistance * 0.5f)
		{
			ZVelocity -= ConstDataConfigure.TrafficNpcBrakeSecondSpeed * 0.5f * (checkDistance / Mathf.Max(ConstDataConfigure.TrafficNpcRaycastMinDistance, hitDistanceVector.magnitude)) * Time.fixedDeltaTime;
		}
		else if (hitDistanceVector.magnitude > checkDistance * 0.25f)
		{
			ZVelocity -= ConstDataConfigure.TrafficNpcBrakeSecondSpeed * (checkDistance / Mathf.Max(ConstDataConfigure.TrafficNpcRaycastMinDistance, hitDistanceVector.magnitude)) * Time.fixedDeltaTime;
		}
		else if (hitDistanceVector.magnitude > checkDistance * 0.125f)
		{
			ZVelocity -= ConstDataConfigure.TrafficNpcBrakeSecondSpeed * 4 * (checkDistance / Mathf.Max(ConstDataConfigure.TrafficNpcRaycastMinDistance, hitDistanceVector.magnitude)) * Time.fixedDeltaTime;
		}
		else if (hitDistanceVector.magnitude > checkDistance * 0.0625f)
		{
			ZVelocity -= ConstDataConfigure.TrafficNpcBrakeSecondSpeed * 16 * (checkDistance / Mathf.Max(ConstDataConfigure.TrafficNpcRaycastMinDistance, hitDistanceVector.magnitude)) * Time.fixedDeltaTime;
		}
	}

	/// <summary>
	/// A `direction` of 1 checks the right side and -1 the left. A straight sideways ray goes from
	/// the middle marker, plus rays from the ±30% markers when the collider is longer than 5.
	/// Longer rays then go from the front and rear corners, tilted forward and backward by
	/// `TrafficNpcRaycastSideAngle`. This only sets and returns `sideBrakeHit`; it applies no
	/// braking itself.
	/// </summary>
	public bool CheckEitherSide(int direction)
	{
		tightRayDistance = ConstDataConfigure.TrafficNpcRaycastSideDistance;
		sideBrakeHit = false;
		RaycastHit tpRaycastHitInfo;
		Vector3 tpCenterPosition = GetLocationPropertyAccessor(1 * direction, 0).MyTransform.position + Vector3.up * ConstDataConfigure.TrafficNpcRaycastHeightOffset;
		Vector3 tpCheckDirection = MyTransform.right * direction;
		if (Physics.Raycast(tpCenterPosition, tpCheckDirection, out tpRaycastHitInfo, tightRayDistance, raycastLayers.value) && CheckRaycastHit(tpRaycastHitInfo.collider))
		{
			sideBrakeHit = true;
			return sideBrakeHit;
		}
		if (Mathf.Abs(challengeNpcBoxCollider.size.z) > 5)
		{
			tpCenterPosition = GetLocationPropertyAccessor(1 * direction, 2).MyTransform.position + Vector3.up * ConstDataConfigure.TrafficNpcRaycastHeightOffset;
			tpCheckDirection = MyTransform.right * direction;
			if (Physics.Raycast(tpCenterPosition, tpCheckDirection, out tpRaycastHitInfo, tightRayDistance, raycastLayers.value) && CheckRaycastHit(tpRaycastHitInfo.collider))
			{
				sideBrakeHit = true;
				return sideBrakeHit;
			}
			tpCenterPosition = GetLocationPropertyAccessor(1 * direction, -2).MyTransform.position + Vector3.up * ConstDataConfigure.TrafficNpcRaycastHeightOffset;
			tpCheckDirection = MyTransform.right * direction;
			if (Physics.Raycast(tpCenterPosition, tpCheckDirection, out tpRaycastHitInfo, tightRayDistance, raycastLayers.value) && CheckRaycastHit(tpRaycastHitInfo.collider))
			{
				sideBrakeHit = true;
				return sideBrakeHit;
			}
		}
		tightRayDistance = ConstDataConfigure.TrafficNpcRaycastSideDistance * ConstDataConfigure.TrafficNpcRaycastSideScale;
		tpCenterPosition = GetLocationPropertyAccessor(1 * direction, 1).MyTransform.position + Vector3.up * ConstDataConfigure.TrafficNpcRaycastHeightOffset;
		tpCheckDirection = Quaternion.AngleAxis(-ConstDataConfigure.TrafficNpcRaycastSideAngle * direction, MyTransform.up) * MyTransform.right * direction;
		if (Physics.Raycast(tpCenterPosition, tpCheckDirection, out tpRaycastHitInfo, tightRayDistance, raycastLayers.value) && CheckRaycastHit(tpRaycastHitInfo.collider))
		{
			sideBrakeHit = true;
			return sideBrakeHit;
		}
		tpCenterPosition = GetLocationPropertyAccessor(1 * direction, -1).MyTransform.position + Vector3.up * ConstDataConfigure.TrafficNpcRaycastHeightOffset;
		tpCheckDirection = Quaternion.AngleAxis(ConstDataConfigure.TrafficNpcRaycastSideAngle * direction, MyTransform.up) * MyTransform.right * direction;
		if (Physics.Raycast(tpCenterPosition, tpCheckDirection, out tpRaycastHitInfo, tightRayDistance, raycastLayers.value) && CheckRaycastHit(tpRaycastHitInfo.collider))
		{
			sideBrakeHit = true;
			return sideBrakeHit;
		}
		return sideBrakeHit;
	}

	/// <summary>
	/// Hits on racer-layer colliders do not count as obstacles.
	/// </summary>
	public bool CheckRaycastHit(Collider raycastHitCollider)
	{
		if (TrafficRacerLayersAndTags.IsRacerLayerCollider(raycastHitCollider))
		{
			return false;
		}
		return true;
	}

	private void OnTriggerEnter(Collider other)
	{
	}

	private void OnTriggerExit(Collider other)
	{
	}

	/// <summary>
	/// On hitting a traffic NPC not yet marked `hasBeenCollision`, the NPC is spun by the contact
	/// side. A contact more than 1 unit right of its centre spins it one way, more than 1 unit left
	/// spins it the other, and a contact within 1 unit adds no spin. This vehicle loses speed
	/// proportional to the relative velocity, but never drops below `engineMinSpeed`.
	/// </summary>
	private void OnCollisionEnter(Collision collisionInfo)
	{
		if (TrafficRacerLayersAndTags.IsTrafficNpcLayerCollider(collisionInfo.collider))
		{
			TrafficNpc tpHitTrafficNpc = collisionInfo.gameObject.GetComponent<TrafficNpc>();
			if (tpHitTrafficNpc != null)
			{
				collisionInTrafficNpcList.Add(tpHitTrafficNpc);
				if (!tpHitTrafficNpc.hasBeenCollision && collisionInfo.contacts.Length > 0)
				{
					if (!tpHitTrafficNpc.hasBeenCollision)
					{
						if (collisionInfo.contacts[0].point.x > tpHitTrafficNpc.XPosition + 1f)
						{
							tpHitTrafficNpc.MyRigidbody.angularVelocity = -Vector3.up * ConstDataConfigure.TrafficNpcHitAngleVelocity(tpHitTrafficNpc.MyRigidbody.mass, tpHitTrafficNpc.npcLength);
						}
						else if (collisionInfo.contacts[0].point.x < tpHitTrafficNpc.XPosition - 1f)
						{
							tpHitTrafficNpc.MyRigidbody.angularVelocity = Vector3.up * ConstDataConfigure.TrafficNpcHitAngleVelocity(tpHitTrafficNpc.MyRigidbody.mass, tpHitTrafficNpc.npcLength);
						}
					}
					currentHourSpeed = Mathf.Max(currentHourSpeed - collisionInfo.relativeVelocity.magnitude * ConstDataConfigure.TrafficNpcHitMinDecreaseVelocity * 2f, performance.engineMinSpeed);
					playparticleSEffect(collisionInfo.contacts[0].point, 1);
				}
				// `CollisionEnterDeal` is called for every traffic NPC hit, including ones already
				// marked as hit.
				tpHitTrafficNpc.CollisionEnterDeal(true);
			}
		}
		else if (TrafficRacerLayersAndTags.IsRoadCollisionLayerCollider(collisionInfo.collider))
		{
			// Road collisions below the minimum relative speed produce no effect or sound.
			if (collisionInfo.relativeVelocity.magnitude > ConstDataConfigure.TrafficNpcCollisionInMinSecondSpeed)
			{
				if (collisionInfo.contacts.Length > 0)
				{
					playparticleSEffect(collisionInfo.contacts[0].point, 0);
				}
				PlayHitGuardRailSound();
			}
		}
	}

	private void OnCollisionExit(Collision collisionInfo)
	{
		if (TrafficRacerLayersAndTags.IsTrafficNpcLayerCollider(collisionInfo.collider))
		{
			TrafficNpc tpHitTrafficNpc = collisionInfo.gameObject.GetComponent<TrafficNpc>();
			if (tpHitTrafficNpc != null)
			{
				collisionInTrafficNpcList.Remove(tpHitTrafficNpc);
			}
		}
	}

	/// <summary>
	/// A `typeIndex` of 1 plays the NPC-hit sound and effect; any other value plays the guard rail
	/// effect. Each effect is loaded from Resources and instantiated on first use, then replayed on
	/// later calls. It is reparented to this vehicle and moved to the contact point so it travels
	/// with it.
	/// </summary>
	public void playparticleSEffect(Vector3 targetPosition, int typeIndex = 0)
	{
		Transform tpTargetTransform;
		if (typeIndex == 1)
		{
			PlayHitNpcSound();
			if (hitNpcParticleSystem == null)
			{
				tpTargetTransform = ((GameObject)Instantiate(Resources.Load(TrafficRacerResourcePath.GetCollisionEffectPrefabName(typeIndex)))).transform;
				hitNpcParticleSystem = tpTargetTransform.gameObject.GetComponent<ParticleSystem>();
			}
			else
			{
				tpTargetTransform = hitNpcParticleSystem.transform;
				hitNpcParticleSystem.Play(true);
			}
		}
		else
		{
			if (hitGuardParticleSystem == null)
			{
				tpTargetTransform = ((GameObject)Instantiate(Resources.Load(TrafficRacerResourcePath.GetCollisionEffectPrefabName(typeIndex)))).transform;
				hitGuardParticleSystem = tpTargetTransform.gameObject.GetComponent<ParticleSystem>();
			}
			else
			{
				tpTargetTransform = hitGuardParticleSystem.transform;
				hitGuardParticleSystem.Play(true);
			}
		}
		tpTargetTransform.parent = MyTransform;
		tpTargetTransform.position = targetPosition;
	}

	/// <summary>
	/// For each touching NPC within 45° ahead while side speed is low, the vehicle is shifted
	/// sideways in its own local space. An NPC at the right road edge pushes it left and one at the
	/// left edge pushes it right, at the scaled speed. Otherwise it moves away from the NPC's side;
	/// with equal X there is no shift. Destroyed entries test as null and are skipped but stay in
	/// the list.
	/// </summary>
	private void CollisionListDeal()
	{
		if (collisionInTrafficNpcList.Count > 0)
		{
			float tpAngle = 90f;
			for (int i = 0, length = collisionInTrafficNpcList.Count; i < length; i++)
			{
				if (collisionInTrafficNpcList[i] != null)
				{
					tpAngle = Vector3.Angle(MyTransform.forward, collisionInTrafficNpcList[i].MyTransform.position - MyTransform.position);
					if (tpAngle < 45 && Mathf.Abs(XVelocity) < ConstDataConfigure.TrafficNpcCollisionInMinSecondSpeed)
					{
						if (collisionInTrafficNpcList[i].XPosition >= ConstDataConfigure.RoadOffsetLimit - collisionInTrafficNpcList[i].npcWidth / 2f)
						{
							MyTransform.Translate(-ConstDataConfigure.TrafficNpcCollisionInMinSecondSpeed * ConstDataConfigure.TrafficNpcCollisionInMinSecondSpeedScale * Time.fixedDeltaTime, 0f, 0f);
						}
						else if (collisionInTrafficNpcList[i].XPosition <= -ConstDataConfigure.RoadOffsetLimit + collisionInTrafficNpcList[i].npcWidth / 2f)
						{
							MyTransform.Translate(ConstDataConfigure.TrafficNpcCollisionInMinSecondSpeed * ConstDataConfigure.TrafficNpcCollisionInMinSecondSpeedScale * Time.fixedDeltaTime, 0f, 0f);
						}
						else if (XPosition - collisionInTrafficNpcList[i].XPosition > 0)
						{
							MyTransform.Translate(ConstDataConfigure.TrafficNpcCollisionInMinSecondSpeed * Time.fixedDeltaTime, 0f, 0f);
						}
						else if (XPosition - collisionInTrafficNpcList[i].XPosition < 0)
						{
							MyTransform.Translate(-ConstDataConfigure.TrafficNpcCollisionInMinSecondSpeed * Time.fixedDeltaTime, 0, 0);
						}
					}
				}
			}
		}
	}

	[ContextMenu("CopyMeshDamager ")]
	public void CopyMeshDamager()
	{
	}
}
