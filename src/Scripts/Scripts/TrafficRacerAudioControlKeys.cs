public static class TrafficRacerAudioControlKeys {

	//the race music of each mode, e.g. "BgMusicRaceOneWayFourLane"
	public static string bgMusicRaceingScene(GameMode gameMode){
		// Renaming a GameMode member changes the music id asked for.
		return "BgMusicRace"+gameMode.ToString();
	}
}
