/*
 * Records each traffic NPC entering this trigger on the parent Racer, and applies 1000 damage plus
 * a camera shake unless that NPC was already hit without npcCollision set.
 */
using UnityEngine;

public class crashedcollider : MonoBehaviour
{
	private void Start()
	{
		// Requires this object to be a direct child of the Racer.
		carinfo = transform.parent.GetComponent<Racer>();
	}

	private void OnTriggerEnter(Collider other)
	{
		if (TrafficRacerLayersAndTags.IsTrafficNpcLayerCollider(other.collider))
		{
			TrafficNpc trafficNpc = other.gameObject.GetComponent<TrafficNpc>();
			if (trafficNpc != null)
			{
				carinfo.collisionInTrafficNpcList.Add(trafficNpc);
				if (!trafficNpc.hasBeenCollision || trafficNpc.npcCollision)
				{
					carinfo.Damaged(1000f);
					carinfo.gameControlCenter.racerCamera.ShakeCamera();
				}
			}
		}
	}

	private void Update()
	{
	}

	private Racer carinfo;
}
