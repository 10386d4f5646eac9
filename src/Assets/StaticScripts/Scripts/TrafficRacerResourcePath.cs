public static class TrafficRacerResourcePath {

	public const string HitGuardEffect="Prefabs/Effects/HitGuardEffect";
	public const string HitNpcEffect="Prefabs/Effects/HitNpcEffect";

	//typeIndex 0: hitting the road's guard rail, 1: hitting a traffic car
	public static string GetCollisionEffectPrefabName(int typeIndex){
		if(typeIndex==1){
			return HitNpcEffect;
		}
		return HitGuardEffect;
	}
}
