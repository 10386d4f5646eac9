/*
 * Drives the race camera. One live camera, currentRacerView, eases each frame toward one of
 * several preset view cameras chosen by currentCameraIndex, while motion blur and wind-line
 * particles scale with the player car's speed. Road code calls LimitHeight and UnLimitCameraHigh
 * to keep the view off index 0 near height-limited roads. Two flags, shakingCamera and
 * moveTowardHitTarget, pause the easing while HOTween moves the camera. A shake that finishes
 * after game over chains into MoveTowardTarget.
 */
using UnityEngine;
using Holoville.HOTween;

public class RacerCameraControl : PropertyAccessor
{
	
	#region public property
	public GameControlCenter gameControlCenter;

	public float[] CameraViewForwardDistance;
	
	public Camera[] racerViewCameras;
	public Camera currentRacerView;
	
	
	/// <summary>
	/// Set by Init through SetCamera. It indexes racerViewCameras and moveTowardHitTargetOffset, so
	/// both arrays must cover every index in use.
	/// </summary>
	public int currentCameraIndex = -1;
	
	public float timeInterval = 1.5f;
	
	//prevent shake the camera
	public bool shakingCamera = false;
	
	//if go high bridge limit the camera height together
	public RoadConfigure highLimitRoad;
	public Vector3 highLimitCameraPositionValue;
	public Vector3 tempHeightCameraPosition;
	
	/// <summary>
	/// Holds the index seen before the first height limit. It is -1 after any SetCamera call, which
	/// stops UnLimitCameraHigh from restoring a view the player changed.
	/// </summary>
	public int oldCameraIndex;
	
	#region ShakeCamera
	
	public float shakeCameraDuration;
	
	public Vector3 shakeCameraOffset;
	#endregion
	
	// change the blur value 
	
	public MotionBlur cameraMotionBlue;
	
	public Vector2 blurValueRange;
	
	public float dayMotionBlurValue;
	public float nightMotionBlurValue;
	
	public Vector2 speedRange;
	
	
	//high speed wind line
	public ParticleSystem[] windLineParticleSystem;
	
	
	public float currentStartSpeed;
	public Vector2 startSpeedRnage;
	
	public float currentEmissionRate;
	public Vector2 emissionRateRange;
	
	public float emissionRateRangeSpeed; 
	
	
	//hit end 
	
	public float[] moveTowardHitTargetOffset;
	
	public float GetMoveTowardHitTargetOffset{
		get{
			// No clamp is applied here, unlike GetCurentCameraForardDistance.
			return moveTowardHitTargetOffset[currentCameraIndex];
		}
	}
	
	public float moveTowardHitTargetDuration = 2;
	
	public bool moveTowardHitTarget = false;
	
	#endregion
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	public void Init()
	{
		// Selects view 1 and then snaps to it at once, instead of easing from wherever the live
		// camera starts.
		SetCamera(1);
	
		TransformCamera();
		
		ZPosition = - ConstDataConfigure.racerDistanceOffset;
		
		// Takes x and z from view 0. The y value is filled in by LimitHeight.
		tempHeightCameraPosition = racerViewCameras[0].transform.localPosition;
		
		highLimitCameraPositionValue.x = tempHeightCameraPosition.x;
		
		highLimitCameraPositionValue.z = tempHeightCameraPosition.z;
		
		// The blur ceiling is chosen once per race from the time of day. The floor,
		// blurValueRange.x, is left as configured.
		if(gameControlCenter.dataConfigure.currentTimeType == TimeType.Day)
		{
			blurValueRange.y = dayMotionBlurValue;
		}else{
			blurValueRange.y = nightMotionBlurValue;
		}
	}
	
	
	/// <summary>
	/// Repeated calls for the same road return early. Only the first limit records oldCameraIndex.
	/// A new road replaces the height value and forces view 0 over to view 1.
	/// </summary>
	public void LimitHeight(RoadConfigure limitRoad,float limitValue)
	{
		
		//repeat ignore
		if(highLimitRoad == limitRoad)
		{
			return;
		}
		
		//first then record the index
		if(highLimitRoad == null)
		{
			oldCameraIndex = currentCameraIndex;
		}
		
		highLimitRoad = limitRoad;
		
		highLimitCameraPositionValue.y = limitValue;
		
		//close to the bridge,force the camera
		if(currentCameraIndex == 0)
		{
			currentCameraIndex = 1;
		}
	}
	
	public void UnLimitCameraHigh(RoadConfigure limitRoad)
	{
		if(highLimitRoad == limitRoad)
		{
			highLimitRoad = null;
			
			// View 0 is restored only if the view is still 1 and view 0 was active before the
			// limit began.
			if(currentCameraIndex == 1 && oldCameraIndex == 0)
			{
				currentCameraIndex = oldCameraIndex;
			}
			
		}else{
			return ;
		}
	}
	
	
	
	#region system function
	
	void Update()
	{
		if(!shakingCamera && !moveTowardHitTarget && gameControlCenter.currentGameState != GameState.Over)
		{
			// Each frame covers a fraction timeInterval times deltaTime of the remaining gap. For
			// example, 1.5 times 0.016 moves it about 2.4% of the way.
			currentRacerView.transform.localPosition = Vector3.Lerp( currentRacerView.transform.localPosition,racerViewCameras[currentCameraIndex].transform.localPosition, timeInterval*Time.deltaTime);
			
			currentRacerView.transform.localRotation = Quaternion.Lerp(currentRacerView.transform.localRotation,racerViewCameras[currentCameraIndex].transform.localRotation, timeInterval*Time.deltaTime);
		}
		
		
		
		if(cameraMotionBlue != null)
		{
			// Maps speed linearly onto the blur range, clamped to its ends. For example, speeds
			// 100 to 300, blur 0 to 0.6 and a speed of 200 give 0.3.
			cameraMotionBlue.blurAmount = blurValueRange.x + (blurValueRange.y - blurValueRange.x) *Mathf.Clamp01( (gameControlCenter.playerCar.currentHourSpeed - speedRange.x) / (speedRange.y - speedRange.x)) ;
		}
		
		
		//wind line effect
		
		if(gameControlCenter.playerCar.playingFireExhaust)
		{
			// Emission grows from the minimum to the maximum with HighSpeedPercent. Particle start
			// speed follows the car's Z velocity inside startSpeedRnage.
			currentEmissionRate =  gameControlCenter.playerCar.HighSpeedPercent  * (emissionRateRange.y- emissionRateRange.x) + emissionRateRange.x;
			
			currentStartSpeed = Mathf.Clamp(gameControlCenter.playerCar.ZVelocity,
			                                                 startSpeedRnage.x,startSpeedRnage.y);
			for(int i = 0;i < windLineParticleSystem.Length;i++)
			{
				if(!windLineParticleSystem[i].isPlaying)
				{
					windLineParticleSystem[i].Play();
				}
				
				windLineParticleSystem[i].emissionRate = currentEmissionRate;
				
				windLineParticleSystem[i].startSpeed = currentStartSpeed;
			}
			
		
		}else{
		
			for(int i = 0;i < windLineParticleSystem.Length;i++)
			{
				if(windLineParticleSystem[i].isPlaying)
				{
					windLineParticleSystem[i].Stop();
				}
				
				// Emission is zeroed as well as stopped, so no new lines appear.
				windLineParticleSystem[i].emissionRate = 0;
			}
		}
		
	}
	#endregion
	
	public void ShakeCamera()
	{
		// Ignored while another camera tween is active, so two tweens never fight over the
		// transform.
		if(moveTowardHitTarget || shakingCamera)
		{
			return ;
		}
		shakingCamera = true;
		

		// Yoyos six times toward the offset position captured at call time. It ignores timeScale,
		// so it also runs while the game is paused.
		HOTween.To(currentRacerView.transform,
              shakeCameraDuration, 
              new TweenParms()
              .Prop("localPosition",  currentRacerView.transform.localPosition+ shakeCameraOffset)
              .OnComplete(EndShakeCamera)
              .UpdateType(UpdateType.TimeScaleIndependentUpdate)
              .Loops(6,LoopType.Yoyo)
              );

	}
	
	void EndShakeCamera()
	{
		
		shakingCamera = false;
		
		if(gameControlCenter.currentGameState == GameState.Over)
		{
			
			MoveTowardTarget();
		}
	}

	#region hit block move toward target effect
	public void MoveTowardTarget()
	{
		
		moveTowardHitTarget = true;
		
		// Uses the first engine smoke object as the focus point.
		Transform smoke =  gameControlCenter.playerCar.engineDamagedSmoke[0].transform;
		
		
			HOTween.To(currentRacerView.transform,  
              moveTowardHitTargetDuration,
              new TweenParms()
				.Prop("position",currentRacerView.transform.position +(currentRacerView.transform.position -smoke.position).normalized*GetMoveTowardHitTargetOffset)
              .Prop("rotation",  Quaternion.LookRotation(smoke.position- currentRacerView.transform.position))
              .OnComplete(EndMoveTowardTarget).UpdateType(UpdateType.TimeScaleIndependentUpdate)
              );
		
	
	}
	
	public void EndMoveTowardTarget()
	{
		moveTowardHitTarget =false;
	}
	#endregion
	
	public void SetCamera(int camaraIndex)
	{
		// Wraps out-of-range indices, so NextCameraView cycles back to 0 after the last view.
		currentCameraIndex = camaraIndex % racerViewCameras.Length;
		
		if(highLimitRoad != null)
		{
			// View 0 is skipped while a height limit is active.
			if(currentCameraIndex == 0)
			{
				NextCameraView();
			}
		}
		
		
		
		oldCameraIndex = -1;
	}
	
	public void NextCameraView()
	{
		SetCamera(currentCameraIndex + 1);
	}
	
	public void SetCamerasPosition(float positionValue)
	{
		// Moves only forward, so the camera never steps back along Z.
		if( positionValue > ZPosition )
		{
			ZPosition = positionValue;	
		}
	}
	
	public float GetCurentCameraForardDistance()
	{
		float forwardDistance = 0;
		if(CameraViewForwardDistance.Length > 0)
		{
			// The index is clamped to the array. An empty array gives 0.
			forwardDistance = CameraViewForwardDistance[Mathf.Clamp(currentCameraIndex,0,CameraViewForwardDistance.Length - 1)];
		}
		
		return forwardDistance;
	}
	
	public void TransformCamera()
	{
		currentRacerView.transform.localPosition = racerViewCameras[currentCameraIndex].transform.localPosition;
		currentRacerView.transform.localRotation = racerViewCameras[currentCameraIndex].transform.localRotation;
	}
	
	
}
