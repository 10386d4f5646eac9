public static class TrafficRacerSceneNames {

	//one racing scene per scene type and time, e.g. "CityDay", "DesertNight"
	public static string racingSceneName(DataConfigure dataConfigure){
		// Renaming a scene-type or time member changes the scene name produced.
		return dataConfigure.currentSceneType.ToString()+dataConfigure.currentTimeType.ToString();
	}
}
