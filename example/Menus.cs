// The menu scenes (Cover, Garage, ModesSelect, EnvironmentSelect) and the UI prefabs they load, as the editor would hold them.
using System.Collections.Generic;
using UnityEngine;

public static partial class Game {

	static partial void RegisterMenus() {
		Filler.Prefab<DataConfigure>("DataConfigure", d => d.loadDataFlag = true);
		Filler.Prefab<Loading>("Prefabs/UI/Loading", l => {
			// The single masker entry is left null; Fill then turns it into a PropertyAccessor
			// child named maskers0.
			l.maskers = new PropertyAccessor[1];
			l.maskerLocalPositionLimit = new[] { new Vector2(0f, 1f) };
			l.normalLoadingTime = 0.5f;
		});
		Filler.Prefab<Dialog>("Prefabs/UI/Dialog");
		Filler.Prefab<GameCoins>("Prefabs/UI/GameCoins", g => {
			g.coinsValueText = Filler.Child<tk2dTextMesh>(g, "coinsValueText");
			// Each measured text or sprite gets its own MeshFilter on its own object, paired field
			// by field.
			g.coinsValueTextMeshFilter = MeshOf(g.coinsValueText);
			g.coinSprite = Filler.Child<tk2dSprite>(g, "coinSprite");
			g.coinsSpriteTextMeshFilter = MeshOf(g.coinSprite);
			g.coinTweenTime = 0.3f;
		});
		Filler.Prefab<Store>("Prefabs/UI/Store", s => {
			s.backButton = Button(s, "storeBackButton");
			s.removeAdsButton = Button(s, "storeRemoveAdsButton");
			s.coinPackCoins = new List<int> { 5000, 20000, 50000 };
			// One button is made for each coin pack, named coinPack1 to coinPack3 in the same
			// order as coinPackCoins, so button i and pack i match.
			for (int i = 1; i <= s.coinPackCoins.Count; i++) {
				s.coinPackButtons.Add(Button(s, "coinPack" + i));
			}
		});
		Filler.Prefab<RateMenu>("Prefabs/UI/RateMenu");
		Filler.Prefab<HighScore>("Prefabs/UI/HighScore", h => {
			h.backButton = Button(h, "highScoreBackButton");
			h.moreGamesButton = Button(h, "highScoreMoreGamesButton");
			h.removeAdsButton = Button(h, "highScoreRemoveAdsButton");
			// The five null sprites become children gameModeNames0 to gameModeNames4 when Fill
			// runs after this setter.
			h.gameModeNames = new tk2dSprite[5];
			// The null entries, HighScoreRrecordCount of them, are filled by Fill once this setter
			// returns.
			h.items = Filler.Sized<HighScoreItem>(ConstDataConfigure.HighScoreRrecordCount);
			h.tweenTime = 0.3f;
		});
		Filler.Prefab<GeneralLeaderBoard>("Prefabs/UI/GeneralLeaderBoard", b => {
			b.backButton = Button(b, "leaderBoardBackButton");
			b.moreGamesButton = Button(b, "leaderBoardMoreGamesButton");
			b.removeAdsButton = Button(b, "leaderBoardRemoveAdsButton");
			// The leaderboard order names five modes, and Casual is not among them.
			b.sortOrder = new List<GameMode> { GameMode.OneWayFourLane, GameMode.TwoWayFourLane, GameMode.Challenge, GameMode.TimeTrial, GameMode.TimeAttack };
			b.itemDetails = Filler.Sized<GeneralLeaderBoardItem>(3);
			b.tweenTime = 0.3f;
		});
		Filler.Prefab<Achievement>("Prefabs/UI/Achievement", a => {
			a.backButton = Button(a, "achievementBackButton");
			a.moreGamesButton = Button(a, "achievementMoreGamesButton");
			a.removeAdsButton = Button(a, "achievementRemoveAdsButton");
			// the scene's AchievementButton puts itself here (Fresh); the button held down is set while scrolling
			Filler.Leave(a, "achievementButton", "currentDownButton");
			a.achievementItemYOfffset = 1f;
			a.scrollTime = 0.2f;
			a.tweenTime = 0.2f;
			// Twenty-two achievements are made, each with a record whose showOrderId runs from 1
			// to 22 and a matching child achievementItem1 to achievementItem22.
			for (int i = 1; i <= 22; i++) {
				a.allAchievementRecordList.Add(new AchievementRecord { showOrderId = i });
				a.achievementItemList.Add(Filler.Child<AchievementItem>(a, "achievementItem" + i, item => {
					item.tweenAwardCoinsLocalYPositionTime = 0.1f;
					item.tweenAwardCoinsColorTime = 0.1f;
					item.tweenAwardedScaleTime = 0.1f;
					item.tweenHasGetScaleTime = 0.1f;
					item.tweenEndDelayTime = 0.1f;
				}));
			}
			// The records load inside the setter, after both lists hold all 22 entries, and before
			// Fill supplies the achievement's remaining fields.
			a.LoadAchievementRecord();
		});
		// the special offer shown after a car is bought: no script, missing art
		Host.RegisterResource("specialoffer", () => new GameObject("specialoffer"));

		Filler.Scene<Cover>("Cover", c => {
			// the share buttons slide out from under the share button, and back after a while
			c.shareFacebookButton = Button(c, "shareFacebookButton");
			// Both buttons start at x -1, with y 1 and y 2, and the hidden target is y 0 at the
			// same x, so hiding moves them straight down.
			c.shareFacebookButton.transform.localPosition = new Vector3(-1f, 1f, 0f);
			c.shareTwitterButton = Button(c, "shareTwitterButton");
			c.shareTwitterButton.transform.localPosition = new Vector3(-1f, 2f, 0f);
			c.targetHideShareButtonPosition = new Vector3(-1f, 0f, 0f);
			c.showShareButtonDuration = 2f;
		});
		Filler.Scene<Garage>("Garage", BuildGarage);
		Filler.Scene<ModesSelect>("ModesSelect", BuildModesSelect);
		Filler.Scene<EnvironmentSelect>("EnvironmentSelect", BuildEnvironmentSelect);
	}

	static void BuildGarage(Garage g) {
		g.racerList = new List<Racer>();
		// This runs only when the host calls the registered scene delegate, after Register has
		// finished. Loading stops at the first number with no resource, so Racer1, Racer2 and so
		// on must have no gaps.
		for (int n = 1; Resources.Load("Prefabs/Racers/Racer" + n) != null; n++) {
			Racer racer = ((GameObject)Object.Instantiate(Resources.Load("Prefabs/Racers/Racer" + n))).GetComponent<Racer>();
			// Each racer copy is parented under the Garage root and listed in load order, so
			// racerList index n-1 holds RacerN.
			racer.transform.parent = g.transform;
			g.racerList.Add(racer);
		}
		int cars = g.racerList.Count;
		// The six adjust lists are sized to the car count and hold zeros, so every racer index has
		// an entry; with three racers each list is {0, 0, 0}.
		g.overviewCameraDistanceAdjust = new List<float>(new float[cars]);
		g.overviewCameraRotationAdjust = new List<float>(new float[cars]);
		g.wheelCustomCameraDistanceAdjust = new List<float>(new float[cars]);
		g.wheelCustomCameraRotationAdjust = new List<float>(new float[cars]);
		g.bodyColorCustomCameraDistanceAdjust = new List<float>(new float[cars]);
		g.bodyColorCustomCameraRotationAdjust = new List<float>(new float[cars]);
		g.racerLock = Lock(g, "unlockCar", "carPrice");
		g.wheelButtons = new List<tk2dUIItem>();
		g.wheelLockItems = new List<LockedItem>();
		g.bodyColorButtons = new List<tk2dUIItem>();
		g.bodyColorLockItems = new List<LockedItem>();
		// Four wheels and four colors are made: buttons wheel1 to wheel4 and color1 to color4,
		// each with a lock such as unlockWheel2 and a price text such as wheel2Price.
		for (int i = 1; i <= 4; i++) {
			g.wheelButtons.Add(Button(g, "wheel" + i));
			g.wheelLockItems.Add(Lock(g, "unlockWheel" + i, "wheel" + i + "Price"));
			g.bodyColorButtons.Add(Button(g, "color" + i));
			g.bodyColorLockItems.Add(Lock(g, "unlockColor" + i, "color" + i + "Price"));
		}
		g.engineUpgrade = Upgrade(g, "engine", "Engine");
		g.brakeUpgrade = Upgrade(g, "brake", "Brake");
		g.handlingUpgrade = Upgrade(g, "handling", "Handling");
		g.frameUpgrade = Upgrade(g, "frame", "Frame");
		// The coin display is also added as a child of the Garage root, in addition to being
		// stored.
		g.gameCoinTransform = Coins(g).transform;
	}

	static void BuildModesSelect(ModesSelect m) {
		// Mode stores each item at modesButtonList[(int)mode], so the list's length, taken from
		// this array, must exceed every mode's number used below.
		m.modeNameArray = new[] { GameMode.OneWayFourLane, GameMode.TwoWayFourLane, GameMode.Challenge, GameMode.TimeTrial, GameMode.TimeAttack, GameMode.Casual };
		m.modesButtonList = new ModesSelectItem[m.modeNameArray.Length];
		m.modesSpriteList = new tk2dSprite[m.modeNameArray.Length];
		m.oneWayFourLaneModeButton = Mode(m, GameMode.OneWayFourLane, "oneWayFourLane");
		m.twoWayFourLaneModeButton = Mode(m, GameMode.TwoWayFourLane, "twoWayFourLane");
		m.challengeModeButton = Mode(m, GameMode.Challenge, "challenge");
		m.timeTrialModeButton = Mode(m, GameMode.TimeTrial, "timeTrial");
		m.timeAttackModeButton = Mode(m, GameMode.TimeAttack, "timeAttack");
		m.casualModeButton = Mode(m, GameMode.Casual, "casual");
		// the achievements button's own script opens the achievements list
		m.achievementButton = Button(m, "achievementButton");
		// AddComponent alone does not fill fields, so Fill is called on the opener after its
		// button is set, keeping that button and filling the rest.
		AchievementButton opener = m.achievementButton.gameObject.AddComponent<AchievementButton>();
		opener.button = m.achievementButton;
		Filler.Fill(opener);
		Coins(m);
	}

	// Mode i of the list: its item, its button (the scene's mode button) and its lock; Challenge is locked.
	static tk2dUIItem Mode(ModesSelect m, GameMode mode, string name) {
		// For "timeTrial" this makes child timeTrialMode with button timeTrialModeButton, lock
		// unlockTimeTrialMode and price text timeTrialModePrice.
		ModesSelectItem item = Filler.Child<ModesSelectItem>(m, name + "Mode", i => {
			i.gameMode = mode;
			i.unlock = mode != GameMode.Challenge;
			i.button = Button(i, name + "ModeButton");
			i.lockitem = Lock(i, "unlock" + char.ToUpper(name[0]) + name.Substring(1) + "Mode", name + "ModePrice");
		});
		m.modesButtonList[(int)mode] = item;
		return item.button;
	}

	static void BuildEnvironmentSelect(EnvironmentSelect e) {
		// Place derives each name from scene and time, so the four items are cityDay, desertDay,
		// cityNight and desertNight, in that order.
		e.environmentItemList = new[] {
			Place(e, SceneType.City, TimeType.Day), Place(e, SceneType.Desert, TimeType.Day),
			Place(e, SceneType.City, TimeType.Night), Place(e, SceneType.Desert, TimeType.Night)
		};
		e.moveDistance = 10f;
		// The options panel is built inside the setting's setter, so it exists before Fill runs on
		// the setting and is kept.
		e.currentSetting = Filler.Child<Setting>(e, "currentSetting", s => s.options = Filler.Child<Options>(s, "options", o => {
			o.soundTilePositionLimit = new Vector2(-6.4f, 6.4f);
			o.musicTilePositionLimit = new Vector2(-6.4f, 6.4f);
		}));
		Coins(e);
	}

	// One environment (e.g. cityNight): its button and lock; the City is locked.
	static EnvironmentItem Place(EnvironmentSelect e, SceneType scene, TimeType time) {
		// The scene name is lower-cased and the time name is added as it is, so City and Night
		// give cityNight, with lock unlockCityNight and price text cityNightPrice.
		string name = scene.ToString().ToLower() + time;
		return Filler.Child<EnvironmentItem>(e, name, i => {
			i.sceneType = scene;
			i.timeType = time;
			i.unlock = scene != SceneType.City;
			i.button = Button(i, name + "Button");
			i.lockitem = Lock(i, "unlock" + scene + time, name + "Price");
		});
	}

	static tk2dUIItem Button(Component parent, string name) {
		return Filler.Child<tk2dUIItem>(parent, name);
	}

	// A lock whose own object is its button (as LockedItem.GetComponents finds it), with a measured price text.
	static LockedItem Lock(Component parent, string name, string priceName) {
		return Filler.Child<LockedItem>(parent, name, l => {
			// The button is added before Fill runs, so lockButton is already set and Fill makes no
			// child for it.
			l.lockButton = l.gameObject.AddComponent<tk2dUIItem>();
			l.priceText = Filler.Child<tk2dTextMesh>(l, priceName);
			l.priceTextMeshFilter = MeshOf(l.priceText);
			l.coinSprite = Filler.Child<tk2dSprite>(l, "coinSprite");
			l.coinSpriteMeshFilter = MeshOf(l.coinSprite);
		});
	}

	static UpgradeItem Upgrade(Garage g, string name, string title) {
		return Filler.Child<UpgradeItem>(g, name + "Upgrade", u => {
			u.upgradeButton = Button(u, "upgrade" + title);
			u.levelText = Filler.Child<tk2dTextMesh>(u, name + "Level");
			u.priceText = Filler.Child<tk2dTextMesh>(u, name + "Price");
		});
	}

	// The coin display a menu scene holds (the prefab's copy; it joins DataConfigure's coin displays in Start).
	static GameCoins Coins(Component scene) {
		// Each call instantiates a new copy of the registered prefab and reparents it under the
		// given scene root, so every menu scene gets its own copy.
		GameCoins coins = ((GameObject)Object.Instantiate(Resources.Load("Prefabs/UI/GameCoins"))).GetComponent<GameCoins>();
		coins.transform.parent = scene.transform;
		return coins;
	}

	// A text mesh or sprite's mesh, which the coin and price displays measure.
	static MeshFilter MeshOf(Component c) {
		MeshFilter filter = c.gameObject.AddComponent<MeshFilter>();
		// A fresh empty Mesh gives each filter a non-null mesh to measure before any text is
		// drawn.
		filter.sharedMesh = new Mesh();
		return filter;
	}
}
