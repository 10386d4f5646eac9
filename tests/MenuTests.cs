using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The menu jobs, played from the start's scenes as a person plays: load a scene, click, wait, read what the scripts produced.
public class MenuTests : Play {

	// Cover

	[Fact]
	public void FirstPlayGoesStraightToTheRacingSceneAndLaterPlaysOpenTheGarageThroughTheLoadingScreen() {
		// A fresh save counts as the first play: the button loads the racing scene directly and
		// saves StartEngine as 0.
		Open("Cover");
		Do("click playButton", "wait 0.2");
		Assert.Equal("DesertDay", Application.loadedLevelName);
		Assert.Equal(0, PlayerPrefs.GetInt("StartEngine", -1));

		// The second play goes through the loading screen, so "show" runs before the wait to catch
		// its percent text.
		Open("Cover");
		Do("click playButton");
		Assert.Contains("text percentText:", Do("show"));
		Do("wait 0.2");
		Assert.Equal("Garage", Application.loadedLevelName);
	}

	[Fact]
	public void CoverOpensTheGeneralLeaderBoardWithTheBestPlayerAcrossModes() {
		// Ann holds 4000 and 500 in two modes, so the general board sums her to 4500 and lists Bob
		// separately.
		PlayerPrefs.SetString("HighScore:OneWayFourLane:0", "OneWayFourLane|Desert|Day|4000|Ann");
		PlayerPrefs.SetString("HighScore:TimeTrial:0", "TimeTrial|City|Night|500|Ann");
		PlayerPrefs.SetString("HighScore:Challenge:0", "Challenge|City|Day|3000|Bob");
		Open("Cover");
		string shown = Do("click generalLeadBoardButton", "wait 0.5", "show");
		Assert.Contains("text nameTextMesh: Ann", shown);
		Assert.Contains("text totalScoreTextMesh: 4500", shown);
		Assert.Contains("text nameTextMesh: Bob", shown);
		GeneralLeaderBoardItem item = UnityEngine.Object.FindObjectsOfType<GeneralLeaderBoardItem>()[0];
		// Modes given as null add nothing, so the two lists still give 4000 + 500 = 4500.
		item.Fresh(Data.oneWayFourLaneHighScoreList[0], null, null, Data.timeTrialHighScoreList[0], null);
		Assert.Equal(4500, item.totalScore);
		Assert.Equal("Ann", item.playerName);
		Do("click leaderBoardBackButton", "wait 0.5");
		Assert.Null(Commands.Button("leaderBoardBackButton"));
	}

	[Fact]
	public void CoverMoreGamesAndShareButtons() {
		Open("Cover");
		// Printed captures the console, where the opened address is written.
		Assert.Contains("OpenURL: market://search?q=pub:WelbeVel", Printed("click moreGamesButton"));

		Transform facebook = Commands.Button("shareFacebookButton").transform;
		Assert.Equal(new Vector3(-1f, 0f, 0f), facebook.localPosition);
		// The share buttons need about 1.6 s to slide up by 1; after another 3 s they slide back.
		Do("click shareButton", "wait 1.6");
		Assert.True((facebook.localPosition - new Vector3(-1f, 1f, 0f)).magnitude < 0.01f);
		Assert.Contains("Share FaceBook", Printed("click shareFacebookButton"));
		Assert.Contains("Share Twitter : this game is good", Printed("click shareTwitterButton"));
		Do("wait 3");
		Assert.True((facebook.localPosition - new Vector3(-1f, 0f, 0f)).magnitude < 0.01f);
	}

	[Fact]
	public void StoreAnswersUnpaidByDefaultAndPaysCoinsAndRemovesAdsOnlyWhenPaid() {
		Open("Cover");
		// Billing answers unpaid unless answerPaid is set, so neither pack nor ad removal is
		// granted.
		Do("click removeAdsButton", "click coinPack2", "click storeRemoveAdsButton");
		Assert.Equal(0, Data.gameCoins);
		Assert.Equal(0, PlayerPrefs.GetInt("adsremoved", 0));

		// answerPaid is static; later purchases in this test are all answered paid.
		Billing.answerPaid = true;
		Do("click coinPack2", "click storeRemoveAdsButton", "wait 0.5");
		// coinPack2 grants 20000 on a saved total of 0.
		Assert.Equal(20000, Data.gameCoins);
		Assert.Equal(1, PlayerPrefs.GetInt("adsremoved", 0));
		Assert.Contains("text coinsValueText: 20000", Do("show"));
		Do("click storeBackButton");
		Assert.Null(Commands.Button("coinPack1"));
	}

	// Garage

	[Fact]
	public void GarageBrowsesTheCarsShowingTheLockedOnesPrice() {
		Open("Garage");
		// Car 1 is unlocked, so no price shows; cars 2 and 3 cost 15000 and 40000.
		Assert.DoesNotContain("carPrice", Do("show"));
		Assert.Contains("text carPrice: 15000", Do("click racerSelectNextButton", "wait 0.5", "show"));
		// A locked car hides its upgrade buttons.
		Assert.Null(Commands.Button("upgradeEngine"));
		Assert.Contains("text carPrice: 40000", Do("click racerSelectNextButton", "wait 0.5", "show"));
		// The third "next" wraps back to car 1, so there are three cars; "pre" from index 0 wraps
		// to 2.
		Assert.DoesNotContain("carPrice", Do("click racerSelectNextButton", "wait 0.5", "show"));
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentRacerIndex", -1));
		Do("click racerSelectPreButton");
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentRacerIndex", -1));
	}

	[Fact]
	public void GarageSellsALockedCarWhenTheDialogIsAnsweredYes() {
		Coins(20000);
		Open("Garage");
		Do("click racerSelectNextButton", "click unlockCar");
		Assert.Contains("text messageTextMesh: Do you want to unlock this car?", Do("show"));
		Do("click yesButton", "wait 0.5");
		// 20000 - 15000 for car 2 leaves 5000.
		Assert.Equal(5000, Data.gameCoins);
		Assert.Equal(1, PlayerPrefs.GetInt("Racer2:RacerUnlock", 0));
		Assert.DoesNotContain("carPrice", Do("show"));
		Assert.NotNull(Commands.Button("upgradeEngine"));
		Do("click playButton");
		Assert.Equal("ModesSelect", Application.loadedLevelName);
	}

	[Fact]
	public void GarageRefusesACarForTooFewCoinsAndOffersTheStore() {
		Coins(100);
		Open("Garage");
		Do("click racerSelectNextButton", "click unlockCar");
		Assert.Contains("text messageTextMesh: Not Enough Coins! / Do you want to buy Some?", Do("show"));
		// On the refusal dialog, yes opens the store and nothing is paid or unlocked.
		Do("click yesButton");
		Assert.NotNull(Commands.Button("storeBackButton"));
		Assert.Equal(100, Data.gameCoins);
		Assert.Equal(0, PlayerPrefs.GetInt("Racer2:RacerUnlock", 0));
	}

	[Fact]
	public void DialogAnsweredNoBuysNothing() {
		Coins(20000);
		Open("Garage");
		Do("click unlockWheel2", "click noButton");
		Assert.Null(Commands.Button("yesButton"));
		Assert.Equal(20000, Data.gameCoins);
		// The price is still shown after "no" because the wheel stays locked.
		Assert.Contains("text wheel2Price: 500", Do("show"));
	}

	[Fact]
	public void GarageUpgradesEngineBrakesHandlingAndFrame() {
		Coins(5000);
		Open("Garage");
		string shown = Do("click upgradeEngine", "click upgradeBrake", "click upgradeHandling", "click upgradeFrame", "show");
		foreach (string part in new[] { "engine", "brake", "handling", "frame" }) {
			// Levels show one above the saved level: saved 1 reads "2/5".
			Assert.Contains("text " + part + "Level: 2/5", shown);
		}
		// The first engine upgrade cost 1000; the next costs 2000.
		Assert.Contains("text enginePrice: 2000", shown);
		// 5000 - 1000 - 800 - 800 - 600 leaves 1800.
		Assert.Equal(5000 - 1000 - 800 - 800 - 600, Data.gameCoins);
		Assert.Equal(1, PlayerPrefs.GetInt("Racer1:EngineCurrentLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("Racer1:FrameCurrentLevel"));
	}

	[Fact]
	public void GarageSellsAndFitsAWheelAndAColour() {
		Coins(2000);
		Open("Garage");
		Do("click unlockWheel3", "click yesButton", "click unlockColor2", "click yesButton", "wait 0.5");
		// The wheel and the colour cost 1500 together, from 2000.
		Assert.Equal(500, Data.gameCoins);
		// Wheel 1 is unlocked by default and wheel 3 was bought; the key ends with a colon as
		// saved.
		Assert.Equal("True,False,True,False", PlayerPrefs.GetString("Racer1:WheelUnlockFlagArray:"));
		Assert.Equal(1, PlayerPrefs.GetInt("Racer1:BodyColorCurrentIndex"));
		Racer car = UnityEngine.Object.FindObjectsOfType<Garage>()[0].racerList[0];
		Assert.Same(car.performance.wheelMeshArray[2], car.appearanceRefit.wheelMeshFilters[0].sharedMesh);
		Assert.Equal(car.performance.bodyColorGradeArray[1], car.appearanceRefit.bodyMaterial[0].color);

		// An owned wheel is fitted on a single click, without a dialog.
		Do("click wheel1");
		Assert.Equal(0, PlayerPrefs.GetInt("Racer1:WheelCurrentIndex"));
		Assert.Same(car.performance.wheelMeshArray[0], car.appearanceRefit.wheelMeshFilters[0].sharedMesh);
	}

	[Fact]
	public void GarageDetailViewAndBackThenBackToTheCover() {
		Open("Garage");
		Garage garage = UnityEngine.Object.FindObjectsOfType<Garage>()[0];
		// The first wait lets the garage settle; 0.6 s covers the camera move between states.
		Do("wait 0.5", "click detailButton", "wait 0.6");
		Assert.Equal(GarageState.Detail, garage.currentState);
		Assert.Null(Commands.Button("detailButton"));
		Do("click backButton", "wait 0.6");
		Assert.Equal(GarageState.Overview, garage.currentState);
		Assert.NotNull(Commands.Button("detailButton"));
		Do("click backButton");
		Assert.Equal("Cover", Application.loadedLevelName);
	}

	[Fact]
	public void GarageShowsTheRatePromptOnceRatedNeverAgain() {
		// With this count saved, the garage shows the rate prompt on opening.
		PlayerPrefs.SetInt("shownextratebox", 11);
		Open("Garage");
		Assert.Contains("OpenURL: market://details?id=com.vg.highwayracing", Printed("click rateButton"));
		Assert.Null(Commands.Button("laterButton"));
		Assert.Equal(1, PlayerPrefs.GetInt("RateGame"));

		// Once RateGame is 1, the same count no longer brings the prompt back.
		PlayerPrefs.SetInt("shownextratebox", 11);
		Open("Garage");
		Assert.Null(Commands.Button("rateButton"));
	}

	[Fact]
	public void CoinsDisplayCountsToTheNewSumAndItsButtonOpensTheStore() {
		Coins(3000);
		Open("Garage");
		Assert.Contains("text coinsValueText: 3000", Do("show"));
		// The coin display counts toward the new sum and reaches 3000 - 1000 within 0.5 s.
		Assert.Contains("text coinsValueText: 2000", Do("click upgradeEngine", "wait 0.5", "show"));
		Do("click addCoinButton");
		Assert.NotNull(Commands.Button("coinPack1"));
	}

	// Mode select

	[Fact]
	public void TheModeListFlickedLeftSlowsDownAsFastAsFlickedRight() {
		Open("ModesSelect");
		ModesSelect modes = UnityEngine.Object.FindObjectsOfType<ModesSelect>()[0];
		// Twenty times the minimum speed, flicked each way in turn; both must slow by the same
		// amount to one decimal.
		modes.yRotationSpeed = modes.yRotationMinSpeed * 20f;
		Do("wait 0.5");
		float right = modes.yRotationSpeed;
		modes.yRotationSpeed = -modes.yRotationMinSpeed * 20f;
		Do("wait 0.5");
		Assert.Equal(-right, modes.yRotationSpeed, 1);
	}

	[Fact]
	public void EachModeLeadsToTheEnvironmentSelect() {
		// Challenge starts locked and its mode button is absent until unlocked.
		PlayerPrefs.SetInt("GameModeItem:Challenge", 1);
		string[] buttons = { "oneWayFourLane", "twoWayFourLane", "challenge", "timeTrial", "timeAttack", "casual" };
		RoadType[] roads = { RoadType.Unidirection, RoadType.Bidirection, RoadType.Unidirection, RoadType.Unidirection, RoadType.Bidirection, RoadType.Unidirection };
		for (int i = 0; i < buttons.Length; i++) {
			Open("ModesSelect");
			Do("click " + buttons[i] + "ModeButton");
			Assert.Equal("EnvironmentSelect", Application.loadedLevelName);
			// The buttons are listed in GameMode order, so index i is the mode expected.
			Assert.Equal((GameMode)i, Data.currentGameMode);
			Assert.Equal(roads[i], Data.currentRoadType);
		}
	}

	[Fact]
	public void ALockedModeIsUnlockedWithCoins() {
		Coins(20000);
		Open("ModesSelect");
		Assert.Null(Commands.Button("challengeModeButton"));
		Do("click unlockChallengeMode", "click yesButton", "wait 0.5");
		// 20000 - 15000 for the mode leaves 5000.
		Assert.Equal(5000, Data.gameCoins);
		Assert.Equal(1, PlayerPrefs.GetInt("GameModeItem:Challenge"));
		Do("click challengeModeButton");
		Assert.Equal(GameMode.Challenge, Data.currentGameMode);
	}

	[Fact]
	public void TopScoresOfTheModeAndItsBestDayAndNightScores() {
		PlayerPrefs.SetString("HighScore:OneWayFourLane:0", "OneWayFourLane|Desert|Day|4321|Ann");
		PlayerPrefs.SetInt("hsmodeOneWayFourLaneDay", 4321);
		PlayerPrefs.SetInt("hsmodeOneWayFourLaneNight", 99);
		Open("ModesSelect");
		string shown = Do("show");
		Assert.Contains("text modeNameText: OneWayFourLane", shown);
		Assert.Contains("text dayBestScoreTextMesh: 4321", shown);
		Assert.Contains("text nightBestScoreTextMesh: 99", shown);

		shown = Do("click topTenButton", "wait 0.5", "show");
		Assert.Contains("text rankNameTextMesh: Ann", shown);
		Assert.Contains("text rankScoreTextMesh: 4321", shown);
		Do("click highScoreBackButton", "wait 1");
		Assert.Null(Commands.Button("highScoreBackButton"));
	}

	[Fact]
	public void AchievementsListAwardsTheCoinsOfANewAchievementOnce() {
		// 15100 - 15000 leaves 100; the Challenger award brings it to 400.
		Coins(15100);
		Open("ModesSelect");
		Do("click unlockChallengeMode", "click yesButton", "wait 0.5");
		string shown = Do("click achievementButton", "wait 2", "show");
		Assert.Contains("text nameText: Challenger", shown);
		Assert.Equal(400, Data.gameCoins);
		Assert.Equal("6:6:1:1", PlayerPrefs.GetString("HasGetAchievementRecrod"));
		// Reopening the list must not pay the same achievement again.
		Do("click achievementBackButton", "wait 0.5", "click achievementButton", "wait 2");
		Assert.Equal(400, Data.gameCoins);
	}

	// Environment select

	[Fact]
	public void EnvironmentSelectSwitchesBetweenTheDayAndTheNightPage() {
		Open("EnvironmentSelect");
		EnvironmentSelect select = UnityEngine.Object.FindObjectsOfType<EnvironmentSelect>()[0];
		Do("wait 1", "click nextPageButton", "wait 1.5");
		Assert.Equal(TimeType.Night, select.currentTimeState);
		// On the night page the day item has moved by moveDistance and the night item sits at 0,
		// to three decimals.
		Assert.Equal(select.moveDistance, select.environmentItemList[1].transform.localPosition.x, 3);
		Assert.Equal(0f, select.environmentItemList[3].transform.localPosition.x, 3);
		Do("click nextPageButton", "wait 1.5");
		Assert.Equal(TimeType.Day, select.currentTimeState);
		Assert.Equal(0f, select.environmentItemList[1].transform.localPosition.x, 3);
	}

	[Fact]
	public void ALockedEnvironmentIsUnlockedWithCoinsDayAndNight() {
		Coins(20000);
		Open("EnvironmentSelect");
		// One unlock opens the place for both day and night; 3.5 s lets the dialog and the unlock
		// finish.
		Do("wait 1", "click unlockCityDay", "click yesButton", "wait 3.5");
		Assert.Equal(5000, Data.gameCoins);
		Assert.Equal(1, PlayerPrefs.GetInt("EnvironmentItem:City:Day"));
		Assert.Equal(1, PlayerPrefs.GetInt("EnvironmentItem:City:Night"));
		Do("click cityDayButton", "wait 0.2");
		Assert.Equal("CityDay", Application.loadedLevelName);
	}

	[Fact]
	public void SettingsPanelSavesSoundMusicAndControlType() {
		Open("EnvironmentSelect");
		Do("wait 1", "click settingButton", "click controlTypeAutoAcceleration");
		Assert.Equal((int)ControlType.AutoAcceleration, PlayerPrefs.GetInt("ControlType"));
		// Mouse x 320 and 960 are read by the sliders as 0.25 and 0.75.
		Do("mouse 320", "down soundButton", "wait 0.1", "up soundButton");
		Do("mouse 960", "down musicButton", "wait 0.1", "up musicButton", "click closeButton");
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("SoundValue"), 3);
		Assert.Equal(0.75f, PlayerPrefs.GetFloat("MusicValue"), 3);
		Assert.Null(Commands.Button("soundButton"));
	}

	[Fact]
	public void PickingAnEnvironmentAsksForItsRacingScene() {
		Open("EnvironmentSelect");
		Do("wait 1", "click cityNightButton");
		// City is still locked in a fresh save, so its button loads nothing.
		Assert.Equal("EnvironmentSelect", Application.loadedLevelName);
		Do("click desertNightButton", "wait 0.2");
		Assert.Equal("DesertNight", Application.loadedLevelName);
		Assert.Equal(SceneType.Desert, Data.currentSceneType);
		Assert.Equal((int)TimeType.Night, PlayerPrefs.GetInt("CurrentTimeType"));
	}

	static void Open(string scene) {
		Host.LoadScene(scene);
		// Running 0.1 s lets the scene's scripts start before any command.
		Host.Run(0.1f);
	}

	// A saved game's coins, before the scene is loaded.
	static void Coins(int coins) {
		PlayerPrefs.SetInt("GameCoins", coins);
	}

	// What the scripts print while the commands run (an address opened, a share).
	static string Printed(params string[] lines) {
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		// The console is restored in finally so a failing command does not leave later tests
		// printing into this writer.
		Console.SetOut(printed);
		try {
			Do(lines);
		} finally {
			Console.SetOut(console);
		}
		return printed.ToString();
	}
}
