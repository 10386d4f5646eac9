/*
 * Layer numbers for racers, traffic cars, challenge cars and road collision, with checks for
 * whether a collider's object is on one of them.
 */
using UnityEngine;

public static class TrafficRacerLayersAndTags {

	public const int RacerLayer=8;
	public const int TrafficNpcLayer=9;
	public const int ChallengeNpcLayer=10;
	public const int RoadCollisionLayer=11;

	public static bool IsRacerLayerCollider(Collider collider){
		return IsLayerCollider(collider,RacerLayer);
	}

	public static bool IsTrafficNpcLayerCollider(Collider collider){
		return IsLayerCollider(collider,TrafficNpcLayer);
	}

	public static bool IsChallengeNpcLayerCollider(Collider collider){
		return IsLayerCollider(collider,ChallengeNpcLayer);
	}

	public static bool IsRoadCollisionLayerCollider(Collider collider){
		return IsLayerCollider(collider,RoadCollisionLayer);
	}

	static bool IsLayerCollider(Collider collider,int layer){
		// A null collider gives false.
		return collider!=null && collider.gameObject.layer==layer;
	}
}
