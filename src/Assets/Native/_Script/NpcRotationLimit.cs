/*
 * After the TrafficNpc reports a collision, clamps the target's yaw every frame to within maxAngle
 * degrees of world forward (+z) or backward (-z), whichever it faces more closely, and writes
 * pitch and roll back unchanged.
 */
using UnityEngine;

public class NpcRotationLimit : MonoBehaviour
{
	public TrafficNpc targetNpc;
	public Transform target;
	public Vector3 currentRotation;
	public float currentAngle;
	public float maxAngle = 45;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(targetNpc.hasBeenCollision )
		{
			
			currentAngle = Vector3.Angle(target.forward,Vector3.forward);
			currentRotation = target.eulerAngles;
			
			// For example, with maxAngle 45, a yaw of 60 facing forward becomes 45, while a yaw of
			// 100 falls to the else branch and becomes 135.
			if(currentAngle <= 90)
			{
				if(currentRotation.y >= 180 && currentRotation.y <360- maxAngle)
				{
					currentRotation.y = 360- maxAngle;
				}
				
				if(currentRotation.y < 180 && currentRotation.y > maxAngle)
				{
					currentRotation.y = maxAngle;
				}
			}else{
				if(currentRotation.y >= 180 && currentRotation.y > 180+ maxAngle)
				{
					currentRotation.y = 180+ maxAngle;
				}
				
				if(currentRotation.y < 180 && currentRotation.y < 180- maxAngle)
				{
					currentRotation.y = 180- maxAngle;
				}
			}
			
			
			
			target.rotation = Quaternion.Euler(currentRotation);
			
		}
	}
	
	
	void Reset()
	{
		targetNpc = gameObject.GetComponent<TrafficNpc>();
		target = transform;
	}
}
