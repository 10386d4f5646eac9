/*
 * Lays skidmarks for one wheel from the player car's input. Update picks a brake skid when
 * accelerationDir is negative, a side skid when steering toward this wheel's sideValue, and
 * otherwise resets. The private Skid checks game state and speed, and the public Skid lays marks
 * and smoke.
 */
using UnityEngine;

public class WheelSkidmarks : PropertyAccessor {

	public Racer playerCar;
	
	public Skidmarks skidmarks;
	
	public  int lastSkidmark = -1;
	
	// World position for skidmarks
	public Vector3 skidPoint;
	public bool brakeSkid = false;
	public bool isRearWheel = false;
	public float radiu = 0.35f;
	// For calculating skidmark velocity
	public Vector3 speedVector;
	
	public int sideValue = 1;
	
	public float skidIntensity = 0.5f;
	
	public bool hasResetSkid = true;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	
	void Update()
	{
		//brake skid
		if(playerCar.accelerationDir < 0 )
		{
			Skid(true);
		}else if(playerCar.ctrlDir < 0 && sideValue < 0)
		{
			Skid(false);
	
		}else if(playerCar.ctrlDir > 0 && sideValue > 0)
		{
			Skid(false);
		}else{
			
			ResetSkidmark();
		}
	}
	
	public void Skid(bool brakeSkid,float intensity)
	{

		if(skidmarks!= null)
		{
			
			hasResetSkid = false;
			
			// A new mark is added only once the wheel has moved ahead of the last point, so a
			// stationary wheel adds none, while smoke is still emitted on each call.
			if(skidPoint.z < MyTransform.position.z)
			{
				skidPoint = MyTransform.position;
				skidPoint.y =0;
				
				// Brake marks are placed 0.3 ahead, then z is restored so the next comparison uses
				// the wheel's real position.
				if(brakeSkid)
				{
					skidPoint.z += 0.3f;
				}
				lastSkidmark = skidmarks.AddSkidMark(skidPoint, Vector3.up, intensity,lastSkidmark);
				
				if(brakeSkid)
				{
					skidPoint.z -= 0.3f;
				}
			}

			skidmarks.EmitSkidSmoke(skidPoint,speedVector);
			
		}else{
			
			// The first call only fetches the car's Skidmarks and resets, so no mark is laid until
			// a later call.
			skidmarks = playerCar.skidmarks;
			
			ResetSkidmark();
		}
	}
	
	
	
	
	
	public void ResetSkidmark()
	{
		hasResetSkid = true;
		lastSkidmark = -1;
	}
	
	void Skid(bool brakeSkid = true)
	{
		if(playerCar.gameControlCenter.currentGameState != GameState.Runing)
		{
			return ;
		}
		
		if(brakeSkid){
			if(playerCar.currentHourSpeed > ConstDataConfigure.SlipHourSpeedValue)
			{
				Skid(brakeSkid,skidIntensity);
				
			}else{
				
				ResetSkidmark();
			}
			
		}else{
			if(playerCar.currentHourSpeed > ConstDataConfigure.HighHourSpeedValue && Mathf.Abs(playerCar.ctrlDir)> ConstDataConfigure.SideSlipDirectionValue
			   && !playerCar.currentOffsetLimit
			   )
			{
				Skid(brakeSkid,skidIntensity);
				
			}else{
				ResetSkidmark();
			}
		}
	}
}
