using UnityEngine;

public class crashedcollider : MonoBehaviour
{
	public crashedcollider()
	{
	}

	private void Start()
	{
		this.carinfo = base.gameObject.transform.parent.GetComponent<Racer>();
	}

	private void OnTriggerEnter(Collider collisionInfo)
	{
		if (TrafficRacerLayersAndTags.IsTrafficNpcLayerCollider(collisionInfo.collider))
		{
			TrafficNpc component = collisionInfo.gameObject.GetComponent<TrafficNpc>();
			if (component != null)
			{
				this.carinfo.collisionInTrafficNpcList.Add(component);
				if (!component.hasBeenCollision || component.npcCollision)
				{
					this.carinfo.Damaged(1000f);
					this.carinfo.gameControlCenter.racerCamera.ShakeCamera();
				}
			}
		}
	}

	private void Update()
	{
	}

	private Racer carinfo;
}
