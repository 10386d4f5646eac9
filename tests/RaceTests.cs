/*
 * Drives whole races through text commands: each test loads a scene, then Do passes lines such as
 * click, down, up, tilt, mouse and wait to Commands.Run and joins what they return. Assertions
 * read the game's singletons through Center and Data, or parse the "text NAME: value" lines that a
 * show command returns. Every test moves the same game state forward by waits, so the order of
 * commands inside a test matters. The helpers chain: Race reaches the race scene, Countdown waits
 * into Runing, and CrashLeft steers into traffic.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The race jobs, played from the start's scenes as a person plays: pick a mode and a place, hold the pedals, steer, wait, read what the scripts produced.
public class RaceTests : Play {

	/// <summary>
	/// Read anew on each use, so after a scene load it returns whatever
	/// GameControlCenter.Singleton() gives at that moment.
	/// </summary>
	static GameControlCenter Center {
		get { return GameControlCenter.Singleton(); }
	}

	// The mode select, the mode's button, the desert by day: the race loads and its countdown begins.
	static void Race(string mode) {
		Host.LoadScene("ModesSelect");
		// Each wait advances the game clock before the next click, so the click lands on the
		// screen the previous one opened; the mode is joined to "ModeButton", e.g. "timeTrial"
		// gives "timeTrialModeButton".
		Do("wait 0.5", "click " + mode + "ModeButton", "wait 1.5", "click desertDayButton", "wait 1.5");
	}

	// The countdown's lights (about 4.5 s), then the race runs.
	static void Countdown() {
		Do("wait 5");
		Assert.Equal(GameState.Runing, Center.currentGameState);
	}

	static float Number(string shown, string text) {
		string line = shown.Split('\n').Last(l => l.StartsWith("text " + text + ": "));
		return float.Parse(line.Substring(line.IndexOf(": ") + 2), CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Counts by activeSelf, each light's own flag, whether or not its parents are active.
	/// </summary>
	static int Lit() {
		return Center.gamePlaymenu.trafficeLights.Count(l => l.gameObject.activeSelf);
	}

	// Steers left with the phone tilted (for tiltSeconds), then drives on until a traffic car is hit (or the time is up).
	static void CrashLeft(float tiltSeconds, float seconds) {
		Do("tilt -0.3", "wait " + tiltSeconds.ToString(CultureInfo.InvariantCulture), "tilt 0");
		// Polls in 0.25 s steps and stops at the first traffic car flagged as hit. t counts only
		// these waits, not the tilt, so seconds = 20 allows at most 80 polls.
		for (float t = 0f; t < seconds && !Center.npcFactory.currentTrafficNpcList.Exists(n => n.hasBeenCollision); t += 0.25f) {
			Do("wait 0.25");
		}
	}

	[Fact]
	public void FromTheEnvironmentSelectTheCountdownStartsTheRaceAndSpeedDistanceAndScoreRise() {
		Host.LoadScene("EnvironmentSelect");
		Do("wait 1.5", "click desertDayButton", "wait 1.5");
		Assert.Equal("DesertDay", Application.loadedLevelName);
		Assert.Equal(GameState.Ready, Center.currentGameState);
		// Lights lit now are compared with those lit 1.5 s later, so the countdown must be
		// advancing while in Ready.
		int lit = Lit();
		Do("wait 1.5");
		Assert.True(Lit() > lit);
		Countdown();
		string before = Do("show");
		// accelerateButton is pressed and never released, so it stays held through the wait.
		string after = Do("down accelerateButton", "wait 5", "show");
		Assert.True(Number(after, "speed") > Number(before, "speed") + 50f);
		Assert.True(Number(after, "distance") > Number(before, "distance"));
		Assert.True(Number(after, "score") > Number(before, "score"));
	}

	[Fact]
	public void AccelerateBrakeSteerWithButtonsOrTiltChangeTheViewLightsAndHorn() {
		// Saved before the race scene loads, so the race starts with the all-buttons layout.
		PlayerPrefs.SetInt("ControlType", (int)ControlType.AllButtons);
		Race("oneWayFourLane");
		Countdown();
		Racer car = Center.playerCar;
		Do("down accelerateButton", "wait 4", "up accelerateButton");
		float speed = car.currentHourSpeed;
		Assert.True(speed > 80f);
		Do("down brakeButton", "wait 1", "up brakeButton");
		Assert.True(car.currentHourSpeed < speed - 30f);
		// A 0.2 s left press must take XPosition below -0.5. The right press lasts twice as long,
		// with a 0.5 s wait after it, and must bring the car past 0.
		Do("down leftButton", "wait 0.2", "up leftButton");
		Assert.True(car.XPosition < -0.5f);
		Do("down rightButton", "wait 0.4", "up rightButton", "wait 0.5");
		Assert.True(car.XPosition > 0f);

		Do("click changeCameraViewButton");
		Assert.Equal(2, Center.racerCamera.currentCameraIndex);
		Do("click carLampButton");
		Assert.Equal(BeamState.LowBeam, car.currentBeamState);
		Assert.True(car.lowBeam.activeSelf);
		Do("down hornButton", "up hornButton");
		Assert.True(Center.gamePlaymenu.hornIntervalLeftTime > 1.9f);

		// Changing the control type from the pause menu and continuing sends the race back through
		// a countdown. After that, the steering buttons no longer appear in the shown output.
		Do("click pauseButton", "click controlTypeButtonsAndGravity", "click continueButton");
		Countdown();
		Assert.DoesNotContain("leftButton", Do("show"));
		float x = car.XPosition;
		Do("tilt -0.3", "wait 0.3", "tilt 0");
		Assert.True(car.XPosition < x - 0.5f);
	}

	[Fact]
	public void OneWayTrafficComesCloseOvertakesScoreAndACrashEndsTheRun() {
		Host.LoadScene("Cover");
		Do("wait 0.5", "click playButton", "wait 1");
		Assert.Equal(GameMode.OneWayFourLane, Data.currentGameMode);
		Countdown();
		Do("down accelerateButton", "wait 15");
		PlayingMenu hud = Center.gamePlaymenu;
		Assert.NotEmpty(Center.npcFactory.currentTrafficNpcList);
		Assert.True(hud.totalCloseOvertakesCount > 0);
		Assert.True(hud.overTakeScore > 0f);
		// Greater than or equal, so score parts beyond distance and overtakes are allowed on top.
		Assert.True(hud.totalScore >= hud.distanceScore + hud.overTakeScore);
		CrashLeft(0.2f, 20f);
		Assert.Equal(GameState.Over, Center.currentGameState);
		Assert.Equal(0f, Center.playerCar.currentHp);
	}

	[Fact]
	public void TwoWayCountsTheTimeInTheOpposingLane() {
		Race("twoWayFourLane");
		Countdown();
		Do("down accelerateButton", "wait 8");
		CrashLeft(0.2f, 10f);
		PlayingMenu hud = Center.gamePlaymenu;
		Assert.True(hud.totalOpposingLaneTime > 0f);
		Assert.True(hud.opposingLaneScore > 0f);
		Assert.Equal(GameState.Over, Center.currentGameState);
	}

	[Fact]
	public void TimeTrialEndsWhenItsTimeRunsOut() {
		Race("timeTrial");
		Countdown();
		string shown = Do("down accelerateButton", "wait 50", "show");
		Assert.Equal(GameState.Runing, Center.currentGameState);
		// After 50 s the remaining time must read 00:4x or 00:5x, i.e. 40 to 59 s. 51 s more
		// exceeds that, and the display must end at 00:00.
		Assert.True(shown.Contains("text timeTrialTimeLeftTextMesh: 00:4") || shown.Contains("text timeTrialTimeLeftTextMesh: 00:5"));
		shown = Do("wait 51", "show");
		Assert.Equal(GameState.Over, Center.currentGameState);
		Assert.Contains("text timeTrialTimeLeftTextMesh: 00:00", shown);
	}

	[Fact]
	public void TimeAttackEndsWhenTheTwoKilometresAreDriven() {
		Race("timeAttack");
		Countdown();
		Do("down accelerateButton", "wait 30");
		Assert.Equal(GameState.Runing, Center.currentGameState);
		Do("wait 20");
		Assert.Equal(GameState.Over, Center.currentGameState);
		// 30 s of driving must fall short of the target and 50 s must pass it.
		Assert.True(Center.playerCar.ZPosition > ConstDataConfigure.TimeAttackTargetDistance);
	}

	[Fact]
	public void ChallengeRivalsAreBeatenAgainstTheClockAndTheWinPanelShows() {
		PlayerPrefs.SetInt("GameModeItem:Challenge", 1);
		Race("challenge");
		Assert.Contains("text rivalName: Rival 1", Do("show"));
		Countdown();
		Do("down accelerateButton", "wait 10");
		Assert.True(Center.npcFactory.countChallengeLeftTime);
		Assert.True(Center.npcFactory.challengeLeftTime < ConstDataConfigure.GetChallengeTime(0));
		string shown = Do("wait 20", "show");
		Assert.Equal(GameState.Runing, Center.currentGameState);
		// By 30 s of driving, one rival must be beaten and the second named. By 50 s both must be
		// beaten, shown as 2.00, and the run over.
		Assert.Contains("text challengeDefeatedCountdownTimeLeft: AWESOME! / A rival was defeated.", shown);
		Assert.Contains("text rivalName: Rival 2", shown);
		shown = Do("wait 20", "show");
		Assert.Equal(GameState.Over, Center.currentGameState);
		Assert.Contains("text rivalsDefeatedValue: 2.00", shown);
		Assert.True(Center.gameOverMenu.challengeResultFlag);
		GameOverItem panel = Center.gameOverMenu.gameOverItemList[(int)GameMode.Challenge];
		// Assert.Equal goes through Vector3.Equals, which compares exactly, so these scales must
		// be exactly zero and one, not just within the approximate == tolerance.
		Assert.Equal(Vector3.zero, panel.loseTitleSprite.scale);
		Assert.Equal(Vector3.one, panel.challengeWinMenu.backdrop.scale);
	}

	[Fact]
	public void AChallengerTooFarAheadEasesOff() {
		PlayerPrefs.SetInt("GameModeItem:Challenge", 1);
		Race("challenge");
		Countdown();
		ChallengeNpc rival = Center.npcFactory.currentChallenger;
		// The rival is put 1.8 times the maximum forward offset ahead; one 0.05 s step must be
		// enough for its accelerationDir to drop below 1.
		rival.ZPosition = Center.playerCar.ZPosition + ConstDataConfigure.ChallengeNpcMaxForwardOffset * 1.8f;
		Do("wait 0.05");
		Assert.True(rival.accelerationDir < 1f);
	}

	[Fact]
	public void TheRoadsBeginWithTheAssignedRoadWhenCrossingsAreUnused() {
		Race("oneWayFourLane");
		RoadControlCenter roads = Center.roadControlCenter;
		// A copy is walked, so the loop does not depend on whether SetRoadUnused changes
		// currentRoadList.
		foreach (RoadConfigure road in roads.currentRoadList.ToArray()) {
			roads.SetRoadUnused(road);
		}
		// With random choice off, Init must put this exact object, the last unused road, first in
		// currentRoadList.
		roads.unUsedRoadList[0].roadSubType = -1;
		roads.initRoad = roads.unUsedRoadList[roads.unUsedRoadList.Count - 1];
		roads.randomInitRoadIndex = false;
		roads.Init();
		Assert.Same(roads.initRoad, roads.currentRoadList[0]);
	}

	[Fact]
	public void CasualHasNoGameOver() {
		Race("casual");
		Countdown();
		Do("down accelerateButton", "wait 8");
		CrashLeft(0.5f, 15f);
		Assert.Contains(Center.npcFactory.currentTrafficNpcList, n => n.hasBeenCollision);
		Do("wait 5");
		Assert.Equal(GameState.Runing, Center.currentGameState);
		// After a crash, casual mode keeps running with the HP still at the car's FullFrame.
		Assert.Equal(Center.playerCar.performance.FullFrame, Center.playerCar.currentHp);
	}

	[Fact]
	public void PauseChangesSoundMusicAndControlTypeThenResumesRestartsAndLeavesForTheGarage() {
		Race("oneWayFourLane");
		Countdown();
		Do("down accelerateButton", "wait 2", "click pauseButton");
		Assert.Equal(GameState.Pause, Center.currentGameState);
		float z = Center.playerCar.ZPosition;
		// Each slider is held, the mouse moved to an x position, then released; the asserts below
		// expect 960 to give 0.75 and 320 to give 0.25. The wait while paused checks that Z stays
		// put.
		Do("down soundButton", "mouse 960", "up soundButton", "down musicButton", "mouse 320", "up musicButton", "click controlTypeAutoAcceleration", "wait 1");
		Assert.Equal(z, Center.playerCar.ZPosition);
		// Precision 2 compares after rounding to two decimal places.
		Assert.Equal(0.75f, PlayerPrefs.GetFloat("SoundValue"), 2);
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("MusicValue"), 2);
		Assert.Equal((int)ControlType.AutoAcceleration, PlayerPrefs.GetInt("ControlType"));
		Assert.DoesNotContain("accelerateButton", Do("show"));

		Do("click continueButton");
		// Continue goes back to Ready, so a new countdown runs before driving resumes.
		Assert.Equal(GameState.Ready, Center.currentGameState);
		Countdown();
		Do("wait 2");
		Assert.True(Center.playerCar.ZPosition > z + 10f);

		Do("click pauseButton", "click pauseRestartButton", "wait 1.5");
		Assert.Equal(GameState.Ready, Center.currentGameState);
		Assert.True(Center.playerCar.ZPosition < 10f);
		// Leaving for the garage first asks for confirmation, with a warning that the run is not
		// saved.
		Assert.Contains("The data won't be saved", Do("click pauseButton", "click pauseGarageButton", "wait 0.5", "show"));
		Do("click yesButton", "wait 2");
		Assert.Equal("Garage", Application.loadedLevelName);
	}

	[Fact]
	public void GameOverShowsTheBreakdownGrantsCoinsKeepsTheBestScoreSubmitsTheNameAndAwardsAchievements() {
		Race("oneWayFourLane");
		Countdown();
		Do("down accelerateButton", "wait 12");
		CrashLeft(0.2f, 20f);
		// The 8 s let the game-over panel finish filling in before show.
		string shown = Do("wait 8", "show");
		GameOverItem panel = Center.gameOverMenu.gameOverItemList[(int)GameMode.OneWayFourLane];
		Assert.True(Number(shown, "distanceCoins") > 0f);
		Assert.Equal(panel.totalCoin, (int)Number(shown, "totalCoinsCoins"));
		Assert.Equal(panel.totalCoin, Data.gameCoins);
		// Every visible row must show its target value in its own format followed by its coin
		// count, so its counting has reached the end.
		Assert.All(panel.itemDetailList.Where(d => d.gameObject.activeSelf), d => Assert.Equal(d.targetValue.ToString(d.valueStringFormat) + d.targetCoinCount, d.itemValue.text + d.itemCoinValue.text));
		int score = (int)Center.gamePlaymenu.totalScore;
		Assert.InRange(Data.LoadBestScore(GameMode.OneWayFourLane, TimeType.Day).score, 1, score);
		Assert.Equal(score, PlayerPrefs.GetInt("hsmodeOneWayFourLaneDay"));
		// Assert.NotEqual uses Equals, so any scale that is not exactly zero passes.
		Assert.NotEqual(Vector3.zero, Center.gameOverMenu.newRecordSprite.scale);

		Assert.Contains(Data.achievementMenu.newAchievementRecordList, r => r.achievementType == AchievementType.StartEngine);
		Assert.True(Data.achievementMenu.totalScoresInONEWAY > 0);
		int coins = Data.gameCoins;
		// The award coins of all new records are summed before the achievement screen is visited;
		// coming back must have added exactly that.
		int award = Data.achievementMenu.newAchievementRecordList.Sum(r => r.awardCoins);
		Do("click achievementButton", "wait 3", "click achievementBackButton", "wait 0.5");
		Assert.Equal(coins + award, Data.gameCoins);

		// Submit opens name entry with the default name Player; submitting the name then puts the
		// score in the ranking and first in the saved list.
		Assert.Contains("text playerName: Player", Do("click submitButton", "wait 0.2", "show"));
		Assert.Contains("text rankScoreTextMesh: " + score, Do("click submitNameButton", "wait 1", "show"));
		Assert.Equal(score, Data.oneWayFourLaneHighScoreList[0].score);

		Host.LoadScene("ModesSelect");
		Assert.Contains("text dayBestScoreTextMesh: " + score, Do("wait 1", "show"));
	}
}
