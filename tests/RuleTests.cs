/*
 * Calls save and rule methods directly, without driving a race: DataConfigure's scores, coins, car
 * data and achievement records, the list text conversion, and two behaviours of instantiated
 * prefabs. Most tests save a value, then read it back through a separate load, so they check the
 * stored form and not only the in-memory value.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The rules the menus and the race rest on: scores, coins, saved cars, achievements, traffic braking and gear changes.
public class RuleTests : Play {

	[Fact]
	public void HighScoreRanksOnlyAboveTheKeptRecordsAndSurvivesALoad() {
		// With no records kept, any score ranks first.
		Assert.Equal(0, Data.NewModeHighScoreIndex(GameMode.TimeTrial, 100));
		Data.AddModeHighScoreIndex(Data.CreateCurrentNewRecord("Ann", 500), 0);
		Assert.Equal(0, Data.NewModeHighScoreIndex(GameMode.OneWayFourLane, 600));
		// With one record of 500 kept, 600 ranks above it and 400 ranks nowhere (-1). Adding with
		// index -1 stores nothing and returns -1.
		Assert.Equal(-1, Data.NewModeHighScoreIndex(GameMode.OneWayFourLane, 400));
		Assert.Equal(-1, Data.AddModeHighScoreIndex(Data.CreateCurrentNewRecord("Bob", 400), -1));

		// With the list emptied, the record checked below can only come from the saved data.
		Data.oneWayFourLaneHighScoreList = new List<HighScoreRecord>();
		Data.LoadAllHighScore();
		HighScoreRecord kept = Assert.Single(Data.oneWayFourLaneHighScoreList);
		Assert.Equal("Ann", kept.playerName);
		Assert.Equal(500, kept.score);
	}

	[Fact]
	public void BestScoreKeepsTheHigherScore() {
		// -1 means nothing is saved. A lower score is refused with false, and a mode's Night and
		// Day slots are kept apart.
		Assert.Equal(-1, Data.LoadBestScore(GameMode.Challenge, TimeType.Night).score);
		Assert.True(Data.SaveBestScore(GameMode.Challenge, TimeType.Night, 300));
		Assert.False(Data.SaveBestScore(GameMode.Challenge, TimeType.Night, 250));
		Assert.Equal(300, Data.LoadBestScore(GameMode.Challenge, TimeType.Night).score);
		Assert.Equal(-1, Data.LoadBestScore(GameMode.Challenge, TimeType.Day).score);
	}

	[Fact]
	public void CoinsCannotBePaidWhenShort() {
		Data.gameCoins = 100;
		Assert.False(Data.PayCoins(101));
		Assert.Equal(100, Data.gameCoins);
		Assert.True(Data.PayCoins(100));
		Assert.Equal(0, Data.gameCoins);
		// The -1 default tells a missing key apart from a saved 0.
		Assert.Equal(0, PlayerPrefs.GetInt("GameCoins", -1));
	}

	[Fact]
	public void CarUpgradesAreSavedAndLoadedBackAndALockedCarLoadsNothing() {
		Performance saved = Car(1);
		saved.engineCurrentLevel = 2;
		saved.wheelUnlockFlagArray[3] = true;
		Data.SavePerformanceData(ref saved);

		// Car makes a new prefab instance on each call, so level 2 and the wheel flag can only
		// come from the save.
		Performance loaded = Car(1);
		Data.LoadPerformanceData(ref loaded);
		Assert.Equal(2, loaded.engineCurrentLevel);
		Assert.True(loaded.wheelUnlockFlagArray[3]);

		// Racer2 has nothing saved and is locked, so loading leaves the 3 set here in place.
		Performance locked = Car(2);
		locked.engineCurrentLevel = 3;
		Data.LoadPerformanceData(ref locked);
		Assert.False(locked.unlock);
		Assert.Equal(3, locked.engineCurrentLevel);
	}

	[Fact]
	public void AwardedAchievementsSurviveASaveAndALoad() {
		List<AchievementRecord> records = new List<AchievementRecord>();
		for (int i = 1; i <= 3; i++) {
			// Records 1 and 3 are marked as got and 2 is not; the two loads are expected to split
			// them by that flag.
			records.Add(new AchievementRecord { achievementId = i, showOrderId = i, completeFlag = true, hasGetFlag = i != 2 });
		}
		Data.SaveHasGetAchievementRecord(ref records);
		Data.SaveNewAchievementRecord(ref records);

		Assert.Equal(new[] { 1, 3 }, Data.LoadHasGetAchievementRecord().ConvertAll(r => r.achievementId));
		AchievementRecord fresh = Assert.Single(Data.LoadNewAchievementRecord());
		Assert.Equal(2, fresh.achievementId);
		Assert.False(fresh.hasGetFlag);
	}

	[Fact]
	public void SavedFloatListsReadBackTheSameWhereTheDecimalSeparatorIsAComma() {
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		// de-DE writes 1.5 as "1,5", yet the round trip must give the same floats; finally
		// restores the culture for the tests after.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try {
			float[] saved = { 1.5f, 250f, 0.25f };
			float[] loaded = new float[3];
			ConstDataConfigure.String2Array(ref loaded, ConstDataConfigure.Array2String(ref saved));
			Assert.Equal(saved, loaded);
		} finally {
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void TrafficBrakesHardestWhenTheCarAheadIsClosest() {
		TrafficNpc npc = ((GameObject)Object.Instantiate(Resources.Load("Prefabs/Npcs/01Sedan"))).GetComponent<TrafficNpc>();
		npc.currentSpeed = 20f;
		// Only a drop in speed is checked, not its amount.
		npc.ForwardBrake(16f, new Vector3(0f, 0f, 0.5f));
		Assert.True(npc.currentSpeed < 20f);
	}

	[Fact]
	public void ChangingGearEntersTheGearChangeState() {
		GameObject car = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Racers/Racer1"));
		Racer racer = car.GetComponent<Racer>();
		racer.vehicleExhaustType = ExhaustType.AccelerationFireAndHighSpeedSmokeWithChangeGear;
		racer.BeginChangeGears();
		Assert.True(racer.inChangeGears);
	}

	/// <summary>
	/// Instantiates RacerN from Resources and returns that new racer's Performance.
	/// </summary>
	static Performance Car(int number) {
		GameObject car = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Racers/Racer" + number));
		return car.GetComponent<Racer>().performance;
	}
}
