// The racing scenes (one builder serves every name TrafficRacerSceneNames gives) and the prefabs the race loads.
using System.Collections.Generic;
using UnityEngine;

public static partial class Game {

	/// <summary>
	/// TrafficCars and TrafficSizes pair up by index; each size is the car's box as width, height
	/// and length.
	/// </summary>
	static readonly string[] TrafficCars = { "01Sedan", "02Van", "03Truck" };
	static readonly Vector3[] TrafficSizes = { new Vector3(1.8f, 1.5f, 4.2f), new Vector3(1.8f, 2f, 5f), new Vector3(1.8f, 3f, 8f) };
	/// <summary>
	/// The rival count sets how many Rival prefabs are registered and how many NpcFactory loads:
	/// Rival1 and Rival2.
	/// </summary>
	const int Rivals = 2;

	// The score breakdown each mode's game-over panel shows, in GameMode order; a panel has no other details.
	static readonly string[][] ModeDetails = {
		new[] { "distanceDetail", "closeOverTakesDetail", "keepHightSpeedDetail", "fullHpDetail" },
		new[] { "distanceDetail", "closeOverTakesDetail", "keepHightSpeedDetail", "oppositeDirectionDetail", "fullHpDetail" },
		new[] { "distanceDetail", "closeOverTakesDetail", "rivalsDefeatedDetail", "totalCountDownTimeLeftDetail" },
		new[] { "distanceDetail", "closeOverTakesDetail", "keepHightSpeedDetail" },
		new[] { "closeOverTakesDetail", "keepHightSpeedDetail", "drivingTimeUsedDetail" },
		new[] { "distanceDetail" }
	};
	/// <summary>
	/// This is the union of ModeDetails' rows. OverItem walks it, so each item's shown details come
	/// out in this order whatever order its row uses.
	/// </summary>
	static readonly string[] AllDetails = { "distanceDetail", "closeOverTakesDetail", "keepHightSpeedDetail", "oppositeDirectionDetail", "fullHpDetail", "rivalsDefeatedDetail", "totalCountDownTimeLeftDetail", "drivingTimeUsedDetail" };

	static partial void RegisterRace() {
		foreach (SceneType scene in new[] { SceneType.City, SceneType.Desert }) {
			foreach (TimeType time in new[] { TimeType.Day, TimeType.Night }) {
				// One builder serves four scene names built from the enum names: CityDay,
				// CityNight, DesertDay and DesertNight.
				Filler.Scene<GameControlCenter>(scene.ToString() + time, RaceScene);
			}
		}
		// The start and finish markers are plain objects carrying only a PropertyAccessor.
		Host.RegisterResource("Prefabs/Roads/StartPoint", () => new GameObject("StartPoint").AddComponent<PropertyAccessor>().gameObject);
		Host.RegisterResource("Prefabs/Roads/FinishPoint", () => new GameObject("FinishPoint").AddComponent<PropertyAccessor>().gameObject);
		Host.RegisterResource(TrafficRacerResourcePath.HitGuardEffect, () => new GameObject("HitGuardEffect").AddComponent<ParticleSystem>().gameObject);
		Host.RegisterResource(TrafficRacerResourcePath.HitNpcEffect, () => new GameObject("HitNpcEffect").AddComponent<ParticleSystem>().gameObject);
		Filler.Prefab<ClosedOvertakeScore>("Prefabs/UI/CloseOvertakesScore", c => {
			c.textMesh = Filler.Child<tk2dTextMesh>(c, "closeOvertakeScore");
			c.durationTime = 1f;
			c.moveYOffsetSpeed = 1f;
		});
		for (int i = 0; i < TrafficCars.Length; i++) {
			Vector3 size = TrafficSizes[i];
			// size is declared inside the loop body, so each prefab's delegate captures its own
			// size even though the delegates run later.
			Filler.Prefab<TrafficNpc>("Prefabs/Npcs/" + TrafficCars[i], t => Traffic(t, size));
		}
		for (int n = 1; n <= Rivals; n++) {
			// number copies n because the for variable is shared by every iteration; capturing n
			// would give each rival 3, the value n has once the loop ends.
			int number = n;
			Filler.Prefab<ChallengeNpc>("Prefabs/Npcs/Rival" + number, c => Rival(c, number));
		}
	}

	static void Traffic(TrafficNpc t, Vector3 size) {
		t.gameObject.layer = TrafficRacerLayersAndTags.TrafficNpcLayer;
		Rigidbody body = t.gameObject.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.mass = 1000f;
		t.trafficNpcBoxCollider = t.GetComponent<BoxCollider>();
		t.trafficNpcBoxCollider.size = size;
		// Centering the box at half its height sets its bottom at the car's origin; for the van,
		// height 2 gives center y 1 and a box from 0 to 2.
		t.trafficNpcBoxCollider.center = new Vector3(0f, size.y / 2f, 0f);
		t.trafficNpcBoxTrigger = Part<BoxCollider>(t, "TrafficNpcBoxTrigger", Vector3.zero);
		t.trafficNpcBoxTrigger.gameObject.layer = TrafficRacerLayersAndTags.TrafficNpcLayer;
		t.trafficNpcBoxTrigger.isTrigger = true;
		// The trigger shares the collider's center and is 0.4 longer, so it reaches 0.2 past each
		// end; for the sedan it is 4.6 long.
		t.trafficNpcBoxTrigger.size = size + new Vector3(0f, 0f, 0.4f);
		t.trafficNpcBoxTrigger.center = t.trafficNpcBoxCollider.center;
		// The mask sets one bit for each layer, so the traffic ray sees both traffic cars and
		// rivals.
		t.raycastLayers = 1 << TrafficRacerLayersAndTags.TrafficNpcLayer | 1 << TrafficRacerLayersAndTags.ChallengeNpcLayer;
		// The z of minus half the length puts the lights at the rear face, 0.6 up; for the sedan
		// that is z -2.1.
		t.brakeLights = new[] { Part<Transform>(t, "BrakeLights", new Vector3(0f, 0.6f, -size.z / 2f)).gameObject };
		// This runs after the collider, trigger and brake lights are in place.
		t.InitPropertyLocation();
	}

	// A rival: a car whose racer part the rival copies (as the editor's Reset does) and then drops; rivals top out below the player's car.
	static void Rival(ChallengeNpc c, int number) {
		c.racer = c.gameObject.AddComponent<Racer>();
		Car(c.racer, number);
		c.performance = new Performance();
		c.Reset();
		// The chained assignment puts both the rival's object and its racer's trigger on the rival
		// layer.
		c.gameObject.layer = c.racer.racerBoxTrigger.gameObject.layer = TrafficRacerLayersAndTags.ChallengeNpcLayer;
		// A rival's ray mask holds only the traffic layer, so rivals do not see each other.
		c.raycastLayers = 1 << TrafficRacerLayersAndTags.TrafficNpcLayer;
		for (int i = 0; i < c.performance.engineMaxSpeedArray.Length; i++) {
			// Every entry gets the same value: 110 for rival 1 and 120 for rival 2.
			c.performance.engineMaxSpeedArray[i] = 100f + 10f * number;
		}
		Filler.Leave(c, "hitGuardParticleSystem", "hitNpcParticleSystem");
	}

	static void RaceScene(GameControlCenter g) {
		g.UICamera = Filler.Child<Camera>(g, "UICamera");
		g.racerCamera = Filler.Child<RacerCameraControl>(g, "RacerCamera", c => {
			c.currentRacerView = Filler.Child<Camera>(c, "SceneCamera");
			// The three views sit at fixed local offsets under RacerCamera, and index i of
			// racerViewCameras is child CameraView i.
			c.racerViewCameras = new[] { View(c, 0, new Vector3(0f, 1.2f, 10.5f)), View(c, 1, new Vector3(0f, 3f, 4f)), View(c, 2, new Vector3(0f, 6f, 0f)) };
			// These arrays hold one entry per view, matching the three cameras above.
			c.CameraViewForwardDistance = new[] { 40f, 40f, 40f };
			c.moveTowardHitTargetOffset = new[] { 2f, 2f, 2f };
			c.shakeCameraDuration = 0.05f;
			c.shakeCameraOffset = new Vector3(0.1f, 0.1f, 0f);
			c.speedRange = new Vector2(0f, 300f);
			Filler.Leave(c, "highLimitRoad");
		});
		g.roadControlCenter = Filler.Child<RoadControlCenter>(g, "RoadControlCenter", r => {
			Transform rails = Filler.Child<Transform>(r, "RoadCollision");
			// Two guard rails sit at x -7.4 and 7.4, half a unit up, on the road collision layer.
			foreach (float x in new[] { -7.4f, 7.4f }) {
				BoxCollider rail = Part<BoxCollider>(rails, "GuardRail", new Vector3(x, 0.5f, 0f));
				rail.gameObject.layer = TrafficRacerLayersAndTags.RoadCollisionLayer;
			}
			for (int i = 0; i < 5; i++) {
				// Make is used rather than Child, so the five roads are scene roots and not
				// children of RoadControlCenter. Make runs the setter at once, so each road reads
				// its own i: the sub-types go 0, 1, 0, 1, 0, and each road end is 100 units ahead.
				r.unUsedRoadList.Add(Filler.Make<RoadConfigure>("Road" + i, road => {
					road.roadSubType = i % 2;
					road.roadEndTransform = Part<Transform>(road, "RoadEnd", new Vector3(0f, 0f, 100f));
				}));
			}
			r.roadTypeChangeProbability = 0.2f;
		});
		g.npcFactory = Filler.Child<NpcFactory>(g, "NpcFactory", f => {
			f.npcMakerProbability = 0.6f;
			f.trafficNpcMaxCount = 6;
			f.testNpcPrefab = false;
			foreach (string car in TrafficCars) {
				// The NPC prefabs registered in RegisterRace are loaded here, at scene build time,
				// after registration has finished.
				f.npcPrefabList.Add((GameObject)Resources.Load("Prefabs/Npcs/" + car));
			}
			for (int n = 1; n <= Rivals; n++) {
				f.challengeNpcPrefabList.Add(((GameObject)Resources.Load("Prefabs/Npcs/Rival" + n)).GetComponent<ChallengeNpc>());
			}
			// Four spawners are made, one per lane value, each placed by
			// ConstDataConfigure.XPosition 50 units ahead with a 3 by 2 by 12 trigger box. All
			// four share the name NpcMaker.
			foreach (int lane in new[] { -3, -1, 1, 3 }) {
				f.npcMakerList.Add(Filler.Child<NpcMaker>(f, "NpcMaker", m => {
					m.transform.position = new Vector3(ConstDataConfigure.XPosition(lane), 0f, 50f);
					BoxCollider box = m.gameObject.AddComponent<BoxCollider>();
					box.isTrigger = true;
					box.size = new Vector3(3f, 2f, 12f);
				}));
			}
		});
		// The HUD is built after npcFactory and racerCamera, so the references it copies from g
		// are already set.
		g.gamePlaymenu = Filler.Child<PlayingMenu>(g, "PlayingMenu", p => Hud(p, g));
		g.gamePasumenu = Filler.Child<PauseMenu>(g, "PauseMenu", m => {
			m.continueButton = Button(m, "continueButton");
			m.restartButton = Button(m, "pauseRestartButton");
			m.garageButton = Button(m, "pauseGarageButton");
			m.option = Filler.Child<Options>(m, "options", o => {
				o.soundTilePositionLimit = new Vector2(-6.4f, 6.4f);
				o.musicTilePositionLimit = new Vector2(-6.4f, 6.4f);
			});
		});
		g.gameOverMenu = Filler.Child<OverMenu>(g, "OverMenu", o => {
			o.achievementButton = Filler.Child<AchievementButton>(o, "achievementButton", a => a.button = a.gameObject.AddComponent<tk2dUIItem>());
			o.hideOffset = new Vector3(0f, -10f, 0f);
			o.recordSpriteTweenScale = 1.2f;
			// One item is made per ModeDetails row, stored at the index of its mode.
			o.gameOverItemList = new GameOverItem[ModeDetails.Length];
			for (int i = 0; i < ModeDetails.Length; i++) {
				o.gameOverItemList[i] = OverItem(o, (GameMode)i);
			}
		});
		g.submitMenu = Filler.Child<SubmitMenu>(g, "SubmitMenu", s => {
			s.playerNameText = Filler.Child<tk2dTextMesh>(s, "playerName");
			s.submitButton = Button(s, "submitNameButton");
			s.cancelButton = Button(s, "cancelSubmitButton");
		});
		// The skidmarks object is a scene root that no field holds.
		Filler.Make<Skidmarks>("Skidmarks");
	}

	static Camera View(RacerCameraControl c, int index, Vector3 localPosition) {
		Camera view = Filler.Child<Camera>(c, "CameraView" + index);
		view.transform.localPosition = localPosition;
		return view;
	}

	// The HUD: the control buttons of each control type (all buttons, buttons and tilt, auto acceleration), the infos, the countdown lights.
	static void Hud(PlayingMenu p, GameControlCenter g) {
		p.controlButtonParent = Filler.Child<Transform>(p, "controlButtonParent");
		p.controlButtonMenuTypes = new GameObject[3];
		p.turnLeftButtons = new List<tk2dUIItem>();
		p.turnRightButtons = new List<tk2dUIItem>();
		p.brakeButtons = new List<tk2dUIItem>();
		p.accelerationButtons = new List<tk2dUIItem>();
		// Each control type gets its own menu named after it, such as AutoAccelerationControls.
		// ButtonsAndGravity gets no turn buttons and AutoAcceleration gets no accelerate button,
		// so if both types are among 0 to 2, brake has three buttons and turn and accelerate have
		// two each.
		for (int i = 0; i < 3; i++) {
			ControlType type = (ControlType)i;
			Transform menu = Filler.Child<Transform>(p.controlButtonParent, type + "Controls");
			p.controlButtonMenuTypes[i] = menu.gameObject;
			if (type != ControlType.ButtonsAndGravity) {
				p.turnLeftButtons.Add(Button(menu, "leftButton"));
				p.turnRightButtons.Add(Button(menu, "rightButton"));
			}
			p.brakeButtons.Add(Button(menu, "brakeButton"));
			if (type != ControlType.AutoAcceleration) {
				p.accelerationButtons.Add(Button(menu, "accelerateButton"));
			}
		}
		p.lampSprites = new tk2dSprite[3];
		p.trafficeLights = new tk2dSprite[3];
		p.distanceScoreMetterRatio = 1f;
		p.hightSpeedScoreSceondRatio = 50f;
		p.opposingLaneScoreSceondRatio = 50f;
		p.distanceTextMesh = Filler.Child<tk2dTextMesh>(p, "distance");
		p.distanceTextMeshFilter = MeshOf(p.distanceTextMesh);
		p.scoreTextMesh = Filler.Child<tk2dTextMesh>(p, "score");
		p.speedTextMesh = Filler.Child<tk2dTextMesh>(p, "speed");
		p.opposingLaneTime = Filler.Child<tk2dTextMesh>(p, "opposingLaneTime");
		p.opposingLaneTimeTextMeshFilter = MeshOf(p.opposingLaneTime);
		p.challengeIndexTextMesh = Filler.Child<tk2dTextMesh>(p, "challengeIndex");
		p.challengeIndesMeshFilter = MeshOf(p.challengeIndexTextMesh);
		p.timeAttackDistanceLeftTextMesh = Filler.Child<tk2dTextMesh>(p, "timeAttackDistanceLeft");
		p.timeAttackDistanceLeftMeshfilter = MeshOf(p.timeAttackDistanceLeftTextMesh);
		p.challengeDefeatedWinDuration = 1f;
		p.challengeDefeatedComingDuration = 1f;
		p.challengeDefeatedWinStr = "A rival was defeated.";
		p.challengeDefeatedComingStr = "The next rival is coming!";
		p.challengeDefeatedLeftTimeAwardCoinsTime = 0.3f;
		p.challengeDefeatedLeftTimeTweenHighLightInterval = p.challengeDefeatedLeftTimeTweenNormaltInterval = 0.2f;
		p.challengeDefeatedLeftTimeWarningHighLightInterval = p.challengeDefeatedLeftTimeWarningNormaltInterval = 0.2f;
		p.challengeDefeatedLeftTimeMinWarningLeftTime = 10f;
		p.casualTrafficDensity = Filler.Child<TrafficDensity>(p, "casualTrafficDensity", d => {
			d.npcFactory = g.npcFactory;
			// One button is made per density value, named densityButton0 upward, so button i
			// matches value i.
			for (int i = 0; i < d.densityValues.Count; i++) {
				d.densityButtons.Add(Button(d, "densityButton" + i));
			}
		});
		p.challengeNpcArrowControl = Filler.Child<ChallengeNpcArrow>(p, "challengeNpcArrow", a => {
			a.racerCamera = g.racerCamera;
			a.challengeName = Filler.Child<tk2dTextMesh>(a, "rivalName");
			a.challengeNameMeshFilter = MeshOf(a.challengeName);
			a.challengeNameBackdrop = Filler.Child<tk2dSprite>(a, "rivalNameBackdrop");
			a.challengeNameBackdropMeshFilter = MeshOf(a.challengeNameBackdrop);
		});
	}

	static GameOverItem OverItem(OverMenu o, GameMode mode) {
		return Filler.Child<GameOverItem>(o, mode + "Over", item => {
			List<GameOverItemDetail> shown = new List<GameOverItemDetail>();
			foreach (string field in AllDetails) {
				// A detail outside this mode's row is marked to leave, so that field stays null
				// instead of getting a blank.
				if (System.Array.IndexOf(ModeDetails[(int)mode], field) < 0) {
					Filler.Leave(item, field);
					continue;
				}
				// The child is named without "Detail", so closeOverTakesDetail gives
				// closeOverTakes, with texts closeOverTakesValue and closeOverTakesCoins.
				GameOverItemDetail detail = Detail(item, field.Replace("Detail", string.Empty));
				// The field is set by name through reflection, so each AllDetails entry must match
				// a public GameOverItem field of the same name.
				typeof(GameOverItem).GetField(field).SetValue(item, detail);
				shown.Add(detail);
			}
			item.itemDetailList = shown.ToArray();
			item.totalCoinDetail = Detail(item, "totalCoins");
			item.totalScoreDetail = Detail(item, "totalScore");
			item.submitButton = Button(item, "submitButton");
			item.drivingTimeUsedLimit = 60f;
			item.drivingFullCoinAward = 500;
			item.drivingTimeUsedCoinRatio = 5f;
			if (mode == GameMode.Challenge) {
				item.challengeWinMenu = Filler.Child<ChallengeGameWin>(item, "challengeWin", w => {
					w.stars = new tk2dSprite[3];
					w.notificationTweenPositionTime = w.notificationTweenColorTime = 0.3f;
					w.notificationDurationTime = 1f;
					w.achievementButton = Filler.Child<AchievementButton>(w, "winAchievementButton", a => a.button = a.gameObject.AddComponent<tk2dUIItem>());
				});
			} else {
				// Items for other modes leave both win fields null, so only the Challenge item
				// holds a win menu.
				Filler.Leave(item, "challengeWinMenu", "notificationTextmesh");
			}
		});
	}

	static GameOverItemDetail Detail(Component item, string name) {
		return Filler.Child<GameOverItemDetail>(item, name, d => {
			d.itemValue = Filler.Child<tk2dTextMesh>(d, name + "Value");
			d.itemCoinValue = Filler.Child<tk2dTextMesh>(d, name + "Coins");
		});
	}
}
