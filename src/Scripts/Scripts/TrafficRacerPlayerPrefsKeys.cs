public static class TrafficRacerPlayerPrefsKeys {

	public const string defaultPlayerName="DefaultPlayerName";
	public const string defaultTrafficDensity="DefaultTrafficDensity";
	public const string RateGame="RateGame";

	public static string BestScore(GameMode gameMode,TimeType timeType){
		return "BestScore:"+gameMode.ToString()+":"+timeType.ToString();
	}

	public static string HighScore(GameMode gameMode,int index){
		return "HighScore:"+gameMode.ToString()+":"+index.ToString();
	}

	//one key per scene and time: the day and night items of a scene are unlocked one by one
	public static string EnvironmentItemId(EnvironmentItem item){
		return "EnvironmentItem:"+item.sceneType.ToString()+":"+item.timeType.ToString();
	}

	public static string GameModeItemId(ModesSelectItem item){
		return "GameModeItem:"+item.gameMode.ToString();
	}
}
