/*
 * Spawns, despawns and steers the NPC traffic cars and, in challenge mode, one rival challenger
 * car at a time. Awake publishes the singleton, and Init must run before the first Update or
 * FixedUpdate because it sets gameControlCenter, the shared parent transform and the mode limits.
 * Each Update raises and speed-scales the traffic cap, removes cars that leave a Z window around
 * the player, and steps every NpcMaker that comes within view distance, spawning traffic or a
 * challenger from it. It also times the challenger's defeat. FixedUpdate computes the challenger's
 * throttle and steering: it first fills challengerForwardTrafficNpcList, which XSpaceCull and
 * ChangeLaneDecide then read. usedNpcDictionary counts live cars per two-character prefab-name
 * prefix, so new spawns favour prefixes that are not already on the road.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 车辆工厂
/// </summary>
public class NpcFactory : PropertyAccessor
{
	/// <summary>
	/// Overwritten in Init from GameControlCenter.Singleton(), so any inspector value is replaced.
	/// </summary>
	public GameControlCenter gameControlCenter;
	/// <summary>
	/// If left empty, Init uses the first directional light that FindObjectsOfType returns.
	/// </summary>
	public Transform sceneDirectionLight;
	/// <summary>
	/// Only x and z are used, each set to +1 or -1 in Init from the light direction, then passed to
	/// SetShadowPosition on every spawned traffic car.
	/// </summary>
	public Vector3 shadowOffsetFlag;
	public GameObject npcMakerPrefab;
	/// <summary>
	/// A spawn goes ahead only when a roll in [0,1) falls below this, so 0 blocks all traffic and 1
	/// or more never blocks it.
	/// </summary>
	public float npcMakerProbability;
	/// <summary>
	/// Sorted in Init by absolute lane index. Each maker's Z is pushed forward by
	/// npcMakerDistanceOffset whenever it comes within view distance of the player.
	/// </summary>
	public List<NpcMaker> npcMakerList = new List<NpcMaker>();
	public MeshDamager currentMeshDamager;
	/// <summary>
	/// Index into npcPrefabList used when testNpcPrefab is set; the Space key cycles it in debug
	/// builds.
	/// </summary>
	public int testNpcPrefabIndex;
	/// <summary>
	/// Caps spawns per Update frame. The value 1 switches to a different mode in which every maker
	/// whose lane has no overlapping car spawns, with no per-frame cap.
	/// </summary>
	public int npcMakerMakelimitCount = 2;
	public int offsetCount = 1;
	/// <summary>
	/// Replaced in Init by ConstDataConfigure.NpcMakerDistanceOffset.
	/// </summary>
	public int npcMakerDistanceOffset = 100;
	public int npcMakerDistanceInitOffset = 200;
	/// <summary>
	/// Upper cap on live traffic. It rises by one every MaxCountIncreaseInterval seconds when
	/// autoIncreaseTrafficNpcMaxCount is set; currentMaxCount is derived from it each frame.
	/// </summary>
	public int trafficNpcMaxCount;
	/// <summary>
	/// Rolled once per spawned car in CreateTrafficNpc; a car that wins the roll changes lane once
	/// it gets close enough ahead of the player.
	/// </summary>
	public float trafficNpcChangeLaneProbability = 0.01f; //变道的概率
	public bool testNpcPrefab = true;
	public List<GameObject> npcPrefabList = new List<GameObject>();
	/// <summary>
	/// Key is the first two characters of a prefab or instance name; value is the number of live
	/// cars using that prefix.
	/// </summary>
	public Dictionary<string, int> usedNpcDictionary = new Dictionary<string, int>();
	/// <summary>
	/// Scratch list rebuilt on every non-test CreateTrafficNpc call.
	/// </summary>
	public List<GameObject> npcCanUsePrefabList = new List<GameObject>();
	/// <summary>
	/// Live traffic cars. Cars are added only by CreateTrafficNpc and removed in Update when they
	/// fall outside the disable offsets.
	/// </summary>
	public List<TrafficNpc> currentTrafficNpcList = new List<TrafficNpc>();
	/// <summary>
	/// Copied to each traffic car as it is spawned.
	/// </summary>
	public float changeLaneSpeed = 40;

	private Transform npcAndNpcMakerParent;//制造者们的爹
	#region challenger
	/// <summary>
	/// x is the steering value and y the acceleration value; both are written to the challenger at
	/// the end of FixedUpdate.
	/// </summary>
	public Vector2 challengeNpcControlVector = new Vector2();
	public List<ChallengeNpc> challengeNpcPrefabList = new List<ChallengeNpc>();
	public ChallengeNpc currentChallenger;
	public float currentDetectionDistance;
	/// <summary>
	/// Cooldown before another challenger may spawn. It counts down only while no challenger exists
	/// and the game is running, and must reach zero or below before a spawn.
	/// </summary>
	public float challengeCreateLeftTime = 0;
	/// <summary>
	/// Advanced after each defeat. CreateChallengeNpc clamps it, so once the last prefab is reached
	/// that prefab is reused.
	/// </summary>
	public int currentChallengeNpcIndex;
	/// <summary>
	/// Reset from GetChallengeTime whenever a challenger is created, and decremented only while
	/// countChallengeLeftTime is set and the game is running.
	/// </summary>
	public float challengeLeftTime;//道路可用长度倒计时
	/// <summary>
	/// Switched on in FixedUpdate once the challenger is within the camera's forward distance of
	/// the player; after that it stays on until the next challenger is created.
	/// </summary>
	public bool countChallengeLeftTime;
	/// <summary>
	/// 挑战者，落后太远，判为输
	/// </summary>
	public float runHeadTime = 0;
	/// <summary>
	/// Rebuilt every FixedUpdate with the traffic cars in the challenger's detection window;
	/// ChangeLaneDecide and XSpaceCull read it afterwards.
	/// </summary>
	public List<TrafficNpc> challengerForwardTrafficNpcList = new List<TrafficNpc>();
	#endregion challenger
	#region challengerAlgorithm
	public Vector2 tempSpaceXPositionVector = new Vector2();
	public Vector3 maxSpaceXPositionVector = new Vector3();
	public float tweenTimeDuration = 0.2f;
	/// <summary>
	/// Free lateral intervals as (left, right), kept in ascending order across the road.
	/// </summary>
	public List<Vector2> freeSpaceXPositionVectorList = new List<Vector2>();
	/// <summary>
	/// Lateral intervals occupied by the cars in challengerForwardTrafficNpcList.
	/// </summary>
	public List<Vector2> busySpaceXPositionVectorList = new List<Vector2>();
	public int minXIndex = -1;
	public int maxYIndex = -1;
	/// <summary>
	/// Index of the free interval whose edge is nearest the challenger's side; -1 means none
	/// qualified.
	/// </summary>
	public int closedIndex = -1;
	/// <summary>
	/// Shared: FixedUpdate stores the nearest blocker gap here, and XSpaceCull reuses it for edge
	/// distances, so it no longer holds the blocker gap after XSpaceCull runs.
	/// </summary>
	public float minDistance = float.MaxValue;
	public bool playerForward = false;
	public bool playerInSide = false;
	public float currentDistance;
	public float tempDirection;
	public float tempZOffset;
	public bool needToChangeLane = false;
	#endregion challengerAlgorithm
	/// <summary>
	/// Seconds until trafficNpcMaxCount is next raised.
	/// </summary>
	public float increaseLeft = 0;
	public float MaxCountIncreaseInterval = 120f;
	/// <summary>
	/// Turned off in Init for Casual mode, so the cap stays fixed there.
	/// </summary>
	public bool autoIncreaseTrafficNpcMaxCount = true;
	/// <summary>
	/// Active cap for this frame. For example, trafficNpcMaxCount 10 with SpeedPercent 0.6 gives
	/// (int)(10 × 0.5 × 1.6) = 8, and at zero speed it gives 5.
	/// </summary>
	public int currentMaxCount;
	/// <summary>
	/// Number of live cars flagged hasBeenCollision; recounted from zero each Update.
	/// </summary>
	public int currentCarHitCount;
	public float carGroupHitSoundInterval = 1;
	public float carGroupHitSoundLeftTime = 1;
	/// <summary>
	/// The group-hit sound plays only when at least this many live cars are in collision and the
	/// cooldown has expired.
	/// </summary>
	public int carGroupHitMinCount = 3;
	/// <summary>
	/// Restarts the cooldown before playing, so the sound repeats at most once per
	/// carGroupHitSoundInterval.
	/// </summary>
	public void PlayCarGroupHitSound()
	{
		carGroupHitSoundLeftTime = carGroupHitSoundInterval;
		gameControlCenter.dataConfigure.PlaySound("CarGroupHit");
	}
	#region
	/// <summary>
	/// Set in Awake; Singleton() returns null until some NpcFactory has woken.
	/// </summary>
	static NpcFactory _npcFactory;
	/// <summary>
	/// 获取工厂实例
	/// </summary>
	/// <returns></returns>
	public static NpcFactory Singleton()
	{
		return _npcFactory;
	}
	#endregion
	#region MonoBehaviour functions
	void Awake()
	{
		_npcFactory = this;
	}
	// Use this for initialization
	void Start()
	{
	}
	#endregion MonoBehaviour functions
	#region Init
	/// <summary>
	/// 初始化生产线工厂,通过接受游戏自动配置管理类的配置初始化工厂
	/// </summary>
	public void Init()
	{
		///制造者们的爹
		npcAndNpcMakerParent = new GameObject("NpcAndNpcMakerParent").transform;
		// The parent sits at the origin, so child world positions equal their local positions.
		npcAndNpcMakerParent.position = Vector3.zero;

		// Must come before the mode checks below, which read dataConfigure through it.
		gameControlCenter = GameControlCenter.Singleton();
		//生产者列表排序：保证制造顺序是优先屏幕下方
		npcMakerList.Sort(delegate(NpcMaker a, NpcMaker b)
		{
			// Ascending absolute lane index, so lanes -3, 1, -1, 2 become 1/-1, 2, -3. List.Sort
			// is unstable, so the order of the tied lanes 1 and -1 is not fixed.
			return Mathf.Abs(a.laneIndex) - Mathf.Abs(b.laneIndex);
		});
		for (int i = 0; i < npcMakerList.Count; i++)
		{
			// Appends the 1-based position after sorting, so the names follow spawn priority.
			npcMakerList[i].name += (i + 1);
			npcMakerList[i].MyTransform.parent = npcAndNpcMakerParent;
		}

		// Challenge mode starts traffic at the minimum limit and uses the lane-clear spawn mode
		// (limit 1).
		if (gameControlCenter.dataConfigure.currentGameMode == GameMode.Challenge)
		{
			trafficNpcMaxCount = ConstDataConfigure.ChallengeTrafficNpcMinCountLimit;
			if (ConstDataConfigure.ChallengerInitInFirstTime)
			{
				// The first challenger is created without a maker, at the prefab's own transform.
				currentChallenger = CreateChallengeNpc(0, null);
			}

			npcMakerMakelimitCount = 1;
			MaxCountIncreaseInterval = ConstDataConfigure.ChallengeMaxCountIncreaseInterval;
		}
		else
		{
			//正常，重置数据
			MaxCountIncreaseInterval = ConstDataConfigure.NormalMaxCountIncreaseInterval;
			countChallengeLeftTime = false;
			// Outside challenge mode, the inspector value is limited to the challenge maximum.
			trafficNpcMaxCount = Mathf.Clamp(trafficNpcMaxCount, 0, ConstDataConfigure.ChallengeTrafficNpcMaxCountLimit);
		}
		npcMakerDistanceOffset = ConstDataConfigure.NpcMakerDistanceOffset;
		if (gameControlCenter.dataConfigure.currentGameMode == GameMode.Casual)
		{
			autoIncreaseTrafficNpcMaxCount = false;
		}
		increaseLeft = MaxCountIncreaseInterval;

		if (sceneDirectionLight == null)
		{
			var allLight = FindObjectsOfType<Light>();
			for (int i = 0; i < allLight.Length; i++)
			{
				if (allLight[i].type == LightType.Directional)
				{
					sceneDirectionLight = allLight[i].transform;
					break;
				}
			}
		}
		if (sceneDirectionLight != null)
		{
			// An angle of 90 degrees or less means the light's forward has a non-negative z,
			// giving +1; otherwise -1.
			if (Vector3.Angle(sceneDirectionLight.forward, Vector3.forward) <= 90)
			{
				shadowOffsetFlag.z = 1;
			}
			else
			{
				shadowOffsetFlag.z = -1;
			}

			// Same test against world right decides the x sign.
			if (Vector3.Angle(sceneDirectionLight.forward, Vector3.right) <= 90)
			{
				shadowOffsetFlag.x = 1;
			}
			else
			{
				shadowOffsetFlag.x = -1;
			}
		}
	}
	#endregion Init
	#region Update
	/// <summary>
	/// Update中处理
	/// 0：根据生产者，制造汽车
	/// 1：根据汽车距离，销毁汽车
	/// </summary>
	void Update()
	{
		// Debug-only keys: Space cycles the test prefab and R resets the player's mesh damage.
		if (DataConfigure.DebugVersion && testNpcPrefab)
		{
			if (Input.GetKeyDown(KeyCode.Space))
			{
				testNpcPrefabIndex++;
				testNpcPrefabIndex %= npcPrefabList.Count;
			}

			if (currentMeshDamager == null)
			{
				// Cached on first use so the R key can reset the player's deformed mesh.
				currentMeshDamager = gameControlCenter.playerCar.gameObject.GetComponent<MeshDamager>();
			}
			if (Input.GetKeyDown(KeyCode.R))
			{
				currentMeshDamager.ResetVerticesDataByOther();
			}
		}

		// For example, with an interval of 120 the cap goes up by one every 120 seconds, up to
		// TrafficNpcMaxCountLimit, and in challenge mode no higher than
		// ChallengeTrafficNpcMaxCountLimit.
		if (autoIncreaseTrafficNpcMaxCount)
		{
			increaseLeft -= Time.deltaTime;
			if (increaseLeft < 0)
			{
				increaseLeft = MaxCountIncreaseInterval;
				trafficNpcMaxCount++;
				trafficNpcMaxCount = Mathf.Clamp(trafficNpcMaxCount, 0, ConstDataConfigure.TrafficNpcMaxCountLimit);
				if (gameControlCenter.dataConfigure.currentGameMode == GameMode.Challenge && trafficNpcMaxCount > ConstDataConfigure.ChallengeTrafficNpcMaxCountLimit)
				{
					trafficNpcMaxCount = ConstDataConfigure.ChallengeTrafficNpcMaxCountLimit;
				}
			}
		}

		// With caps of 2 or less, the speed scaling is skipped so a small cap is never cut to
		// fewer cars.
		if (trafficNpcMaxCount > 2)
		{
			currentMaxCount = Mathf.Clamp((int)(trafficNpcMaxCount * 0.5f * (1 + gameControlCenter.playerCar.SpeedPercent)), 1, trafficNpcMaxCount);
		}
		else
		{
			currentMaxCount = trafficNpcMaxCount;
		}

		//挑战者，减少剩余可用道路的计时
		if (currentChallenger != null && countChallengeLeftTime && gameControlCenter.currentGameState == GameState.Runing)
		{
			// Only counts while a challenger exists, its countdown has been switched on and the
			// game is running.
			challengeLeftTime -= Time.deltaTime;
		}

		currentCarHitCount = 0;
		// Iterates backward because cars can be removed inside the loop.
		for (int i = currentTrafficNpcList.Count - 1; i >= 0; i--)
		{
			if (currentTrafficNpcList[i].hasBeenCollision)
			{
				currentCarHitCount++;
			}

			//挑战者过车处理
			if (currentTrafficNpcList[i].changeLaneForChallenger && currentChallenger != null && currentChallenger.ZPosition > currentTrafficNpcList[i].ZPosition + currentTrafficNpcList[i].npcLength * 0.5f + currentChallenger.npcLength * 0.5f)
			{
				currentTrafficNpcList[i].RebackChangeLane();
			}

			//变道判断
			if (currentTrafficNpcList[i].enableChangeLaneAction && currentTrafficNpcList[i].ZPosition - gameControlCenter.playerCar.ZPosition < currentTrafficNpcList[i].changeLaneActionOffset)
			{
				// One-way roads: cars in outer lanes (index above 2 or below -2) move inward, and
				// middle-lane cars pick a side at random.
				if (gameControlCenter.dataConfigure.currentRoadType == RoadType.Unidirection)
				{
					if (currentTrafficNpcList[i].laneIndex > 2)
					{
						currentTrafficNpcList[i].BeginChangeLane(-1);
					}
					else if (currentTrafficNpcList[i].laneIndex < -2)
					{
						currentTrafficNpcList[i].BeginChangeLane(1);
					}
					else
					{
						if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f)
						{
							currentTrafficNpcList[i].BeginChangeLane(1);
						}
						else
						{
							currentTrafficNpcList[i].BeginChangeLane(-1);
						}
					}
				}
				else if (gameControlCenter.dataConfigure.currentRoadType == RoadType.Bidirection)
				{
					// Two-way roads: outer lanes by absolute index move in direction -1, all
					// others in direction +1.
					if (Mathf.Abs(currentTrafficNpcList[i].laneIndex) > 2)
					{
						currentTrafficNpcList[i].BeginChangeLane(-1);
					}
					else
					{
						currentTrafficNpcList[i].BeginChangeLane(1);
					}
				}
			}

			// Removes cars too far behind or ahead. Destroy takes effect at the end of the frame,
			// so the name is still readable for the prefix count before RemoveAt.
			if (currentTrafficNpcList[i].ZPosition + ConstDataConfigure.TrafficNpcBehindDisableOffset < gameControlCenter.playerCar.ZPosition)
			{
				Destroy(currentTrafficNpcList[i].gameObject);
				DecreaseDictionaryValue(currentTrafficNpcList[i].gameObject.name);
				currentTrafficNpcList.RemoveAt(i);
			}
			else if (currentTrafficNpcList[i].ZPosition > gameControlCenter.playerCar.ZPosition + ConstDataConfigure.TrafficNpcForwardDisableOffset)
			{
				Destroy(currentTrafficNpcList[i].gameObject);
				DecreaseDictionaryValue(currentTrafficNpcList[i].gameObject.name);
				currentTrafficNpcList.RemoveAt(i);
			}
		}

		// The cooldown stops falling once it passes below zero, so it stays negative until the
		// next play.
		if (carGroupHitSoundLeftTime >= 0)
		{
			carGroupHitSoundLeftTime -= Time.deltaTime;
		}
		if (currentCarHitCount >= carGroupHitMinCount && carGroupHitSoundLeftTime < 0)
		{
			PlayCarGroupHitSound();
		}

		// Counts spawn attempts this frame, including those where CreateTrafficNpc returned null.
		int createCount = 0;
		for (int i = 0; i < npcMakerList.Count; i++)
		{
			// Every maker within MaxViewDistance steps forward by npcMakerDistanceOffset each
			// frame, busy or not. With view 500 and offset 100, a maker at +250 fires at 250, 350
			// and 450, then waits at 550.
			if (npcMakerList[i].ZPosition < gameControlCenter.playerCar.ZPosition + ConstDataConfigure.MaxViewDistance)
			{
				if (!npcMakerList[i].isBusyNow)
				{
					// Spawns only if no live car, at any Z, overlaps the lane centre in X. Lane
					// centre 3.5, maker width 2 and a car of width 2 at X 4.0 give 0.5 < 2, so the
					// lane is blocked.
					if (npcMakerMakelimitCount == 1)
					{
						int j = 0;
						for (; j < currentTrafficNpcList.Count; j++)
						{
							if (Mathf.Abs(ConstDataConfigure.GetRoadLaneCenterXOffset(npcMakerList[i].laneIndex) - currentTrafficNpcList[j].XPosition) < npcMakerList[i].width * 0.5 + currentTrafficNpcList[j].npcWidth * 0.5f)
							{
								break;
							}
						}
						if (j == currentTrafficNpcList.Count)
						{
							//创建挑战者
							if (gameControlCenter.dataConfigure.currentGameMode == GameMode.Challenge && currentChallenger == null && npcMakerList[i].direction > 0 && challengeCreateLeftTime <= 0)
							{
								currentChallenger = CreateChallengeNpc(currentChallengeNpcIndex, npcMakerList[i]);
							}
							else
							{
								CreateTrafficNpc(npcMakerList[i]);
							}
							createCount++;
						}
					}
					else
					{
						// Other modes: the first npcMakerMakelimitCount in-range, non-busy makers
						// in sorted order get a spawn attempt this frame.
						if (createCount < npcMakerMakelimitCount)
						{
							//创建挑战者
							if (gameControlCenter.dataConfigure.currentGameMode == GameMode.Challenge && currentChallenger == null && npcMakerList[i].direction > 0 && challengeCreateLeftTime <= 0)
							{
								currentChallenger = CreateChallengeNpc(currentChallengeNpcIndex, npcMakerList[i]);
							}
							else
							{
								CreateTrafficNpc(npcMakerList[i]);
							}

							createCount++;
						}
					}
				}
				else
				{
					//不做处理
				}
				npcMakerList[i].ZPosition += npcMakerDistanceOffset;
			}
		}

		//挑战者逻辑
		if (gameControlCenter.dataConfigure.currentGameMode == GameMode.Challenge && gameControlCenter.currentGameState == GameState.Runing)
		{
			if (currentChallenger != null)
			{
				// Cars ahead of the challenger that overlap it in X, are not already changing lane
				// and sit between the centres of lanes -2 and 2 may yield. Each frame they do so
				// with passProbability, moving away on the side they are already on.
				for (int i = 0; i < currentTrafficNpcList.Count; i++)
				{
					if (Mathf.Abs(currentTrafficNpcList[i].XPosition - currentChallenger.XPosition) < currentChallenger.npcWidth * 0.5f + currentTrafficNpcList[i].npcWidth * 0.5f &&
						currentChallenger.ZPosition < currentTrafficNpcList[i].ZPosition &&
						currentTrafficNpcList[i].changeLane == 0 &&
						currentTrafficNpcList[i].XPosition > ConstDataConfigure.GetRoadLaneCenterXOffset(-2) &&
						currentTrafficNpcList[i].XPosition < ConstDataConfigure.GetRoadLaneCenterXOffset(2))
					{
						if (UnityEngine.Random.Range(0.0f, 1.0f) < currentChallenger.passProbability)
						{
							if (currentTrafficNpcList[i].XPosition > currentChallenger.XPosition)
							{
								currentTrafficNpcList[i].BeginChangeLane(1, true);
							}
							else if (currentTrafficNpcList[i].XPosition < currentChallenger.XPosition)
							{
								currentTrafficNpcList[i].BeginChangeLane(-1, true);
							}
						}
					}
				}

				//落后太远，判为输
				if (gameControlCenter.racerCamera.ZPosition - currentChallenger.GetLocationPropertyAccessor(0, 1).ZPosition > ConstDataConfigure.RoadDisableOffset)
				{
					runHeadTime += Time.deltaTime;
					// Once the challenger has trailed for longer than ChallengeAboveMinTime, it is
					// removed, counted as defeated with the remaining time, the index moves on and
					// the cooldown starts.
					if (runHeadTime > ConstDataConfigure.ChallengeAboveMinTime)
					{
						runHeadTime = 0;
						EndChallenge(currentChallenger);
						gameControlCenter.gamePlaymenu.DefeateChallenger(currentChallengeNpcIndex, challengeLeftTime, true);
						currentChallengeNpcIndex++;
						//接下来的6秒内不会创建新的挑战者
						challengeCreateLeftTime = ConstDataConfigure.ChallengerIntervalTime;
					}
				}
				else
				{
					runHeadTime = 0;
				}
			}
			else
			{
				if (challengeCreateLeftTime > 0)
					challengeCreateLeftTime -= Time.deltaTime;
			}
		}
	}
	#endregion Update

	#region FixedUpdate
	/// <summary>
	/// 处理挑战者控制逻辑
	/// </summary>
	void FixedUpdate()
	{
		// Runs only in challenge mode while a challenger exists.
		if (gameControlCenter.dataConfigure.currentGameMode == GameMode.Challenge && currentChallenger != null)
		{
			if (countChallengeLeftTime)
			{
			}
			else if (currentChallenger.ZPosition < gameControlCenter.playerCar.ZPosition + gameControlCenter.racerCamera.GetCurentCameraForardDistance())
			{
				countChallengeLeftTime = true;
			}

			// Steering resets every step. For example, with ChallengeNpcMaxForwardOffset 100, a
			// challenger more than 150 ahead gets half throttle, and one more than 200 ahead is
			// placed back at 200.
			challengeNpcControlVector.x = 0;
			if (currentChallenger.ZPosition - gameControlCenter.playerCar.ZPosition >  ConstDataConfigure.ChallengeNpcMaxForwardOffset * 1.5f)
			{
				//挑战者限制最大前置距离的功能，慢慢减速
				challengeNpcControlVector.y = 0.5f;
				if (currentChallenger.ZPosition > ConstDataConfigure.ChallengeNpcMaxForwardOffset * 2f + gameControlCenter.playerCar.ZPosition)
				{
					//赋值
					currentChallenger.ZPosition = ConstDataConfigure.ChallengeNpcMaxForwardOffset * 2f + gameControlCenter.playerCar.ZPosition;
				}
			}
			else
			{
				challengeNpcControlVector.y = 1;
			}

			// Before the countdown starts, a challenger faster than the player is set to the
			// player's speed minus twice ChallengeNpcEngineMaxSpeedDownRange.
			if (countChallengeLeftTime)
			{
			}
			else if (currentChallenger.currentHourSpeed > gameControlCenter.playerCar.currentHourSpeed)
			{
				//尚未开始倒计时的挑战者,限制速度
				currentChallenger.currentHourSpeed = gameControlCenter.playerCar.currentHourSpeed - ConstDataConfigure.ChallengeNpcEngineMaxSpeedDownRange * 2;
			}

			challengerForwardTrafficNpcList.Clear();
			needToChangeLane = false;
			// 1000 acts as a "no blocker" value for the braking formula below.
			minDistance = 1000;

			currentDetectionDistance = ConstDataConfigure.ChallengeNpcDetectionDistanceRange(currentChallenger.currentHourSpeed);
			for (int i = 0; i < currentTrafficNpcList.Count; i++)
			{
				tempZOffset = currentTrafficNpcList[i].GetLocationPropertyAccessor(0, -1).ZPosition - currentChallenger.GetLocationPropertyAccessor(0, 1).ZPosition;
				// The window runs from both cars' lengths behind to the detection distance ahead.
				// Every car in it joins the forward list, but only cars ahead that overlap in X
				// with a 2 × ChallengeXBoundSpaceMinInterval margin count as blockers.
				if ((tempZOffset > -currentTrafficNpcList[i].npcLength - currentChallenger.npcLength) && (tempZOffset < currentDetectionDistance))
				{
					if (Mathf.Abs(currentTrafficNpcList[i].XPosition - currentChallenger.XPosition) < currentTrafficNpcList[i].npcWidth * 0.5f + currentChallenger.npcWidth * 0.5f + ConstDataConfigure.ChallengeXBoundSpaceMinInterval * 2  && tempZOffset > 0)
					{
						if (minDistance > tempZOffset && tempZOffset > 0)
						{
							minDistance = tempZOffset;
						}
						needToChangeLane = true;
					}

					challengerForwardTrafficNpcList.Add(currentTrafficNpcList[i]);
				}
			}
			// Same gap test for the player, whose window also extends
			// ChallengeNpcDetectionBackwardDistance further back.
			tempZOffset = gameControlCenter.playerCar.GetLocationPropertyAccessor(0, -1).ZPosition - currentChallenger.GetLocationPropertyAccessor(0, 1).ZPosition;

			//碰撞中挑战者和玩家的位置状态
			if ((tempZOffset > -gameControlCenter.playerCar.length - currentChallenger.npcLength - ConstDataConfigure.ChallengeNpcDetectionBackwardDistance) && (tempZOffset < ConstDataConfigure.ChallengeNpcDetectionDistance))
			{
				if (Mathf.Abs(gameControlCenter.playerCar.XPosition - currentChallenger.XPosition) < gameControlCenter.playerCar.width * 0.5f + currentChallenger.npcWidth * 0.5f + ConstDataConfigure.ChallengeXBoundSpaceMinInterval * 2 && tempZOffset > 0)
				{
					if(minDistance > tempZOffset && tempZOffset > 0)
					{
						minDistance = tempZOffset;
					}
					needToChangeLane = true;
					playerForward = true;
					playerInSide = false;
				}
				else if (tempZOffset < 0 && !needToChangeLane)
				{
					playerForward = false;
					playerInSide = true;
				}
				else
				{
					playerForward = false;
					playerInSide = false;
				}
			}
			else
			{
				playerForward = false;
				playerInSide = false;
			}

			if (needToChangeLane)
			{
				if (!playerForward)
				{
					if (minDistance < ConstDataConfigure.ChallengeNpcDetectionDistance * 0.5f)
					{
						// Brakes in proportion to closeness: with detection distance 40, the half
						// is 20. A gap of 5 gives -(15)×2/20 = -1.5, and gaps of 20 or more give
						// 0. When the player is the blocker, the throttle set above is kept.
						challengeNpcControlVector.y = -(ConstDataConfigure.ChallengeNpcDetectionDistance * 0.5f - minDistance) * 2 / (ConstDataConfigure.ChallengeNpcDetectionDistance * 0.5f);
					}
					else
					{
						challengeNpcControlVector.y = 0;
					}
				}
				// Steering comes from the free-space search over the forward cars.
				challengeNpcControlVector.x = XSpaceCull(playerForward, playerInSide);
			}
			else if (playerInSide && gameControlCenter.currentGameState == GameState.Runing)
			{
				// With the player beside or behind, the challenger steers toward the player's X
				// outside a dead band of ChallengeNpcDetectionPlayerBackwardXOffset.
				// ChangeLaneDecide may cancel that move.
				if (currentChallenger.XPosition > gameControlCenter.playerCar.XPosition + ConstDataConfigure.ChallengeNpcDetectionPlayerBackwardXOffset)
				{
					challengeNpcControlVector.x = -1 * ConstDataConfigure.ChallengeNpcDetectionBackwardObstructValue;
					challengeNpcControlVector.x = ChangeLaneDecide(challengeNpcControlVector.x, true);
				}
				else if (currentChallenger.XPosition < gameControlCenter.playerCar.XPosition - ConstDataConfigure.ChallengeNpcDetectionPlayerBackwardXOffset)
				{
					challengeNpcControlVector.x = 1 * ConstDataConfigure.ChallengeNpcDetectionBackwardObstructValue;
					challengeNpcControlVector.x = ChangeLaneDecide(challengeNpcControlVector.x, true);
				}
				else
				{
					challengeNpcControlVector.x = 0;
				}
			}
			else
			{
				challengeNpcControlVector.x = 0;
			}

			
			currentChallenger.accelerationDir = challengeNpcControlVector.y;
			currentChallenger.ctrlDir = challengeNpcControlVector.x;
			// Keeps the challenger inside roadSpaceLimit, with x as the minimum and y as the
			// maximum.
			currentChallenger.XPosition = Mathf.Clamp(currentChallenger.XPosition, currentChallenger.roadSpaceLimit.x, currentChallenger.roadSpaceLimit.y);

		}
	}

	/// <summary>
	/// 可用空间计算
	/// </summary>
	public float XSpaceCull(bool dealPlayerFlag, bool playerInsideFlag)
	{
		// Each forward car contributes its BusyXSpace interval as (left, right).
		busySpaceXPositionVectorList.Clear();
		//添加周边NPC车占用的空间
		for (int i = 0; i < challengerForwardTrafficNpcList.Count; i++)
		{
			busySpaceXPositionVectorList.Add(challengerForwardTrafficNpcList[i].BusyXSpace());
		}

		freeSpaceXPositionVectorList.Clear();
		// The search starts from one free interval spanning the whole road, -RoadOffsetLimit to
		// RoadOffsetLimit.
		tempSpaceXPositionVector.x = -ConstDataConfigure.RoadOffsetLimit;
		tempSpaceXPositionVector.y = ConstDataConfigure.RoadOffsetLimit;
		freeSpaceXPositionVectorList.Add(tempSpaceXPositionVector);
		for (int i = 0; i < busySpaceXPositionVectorList.Count; i++)
		{
			tempSpaceXPositionVector = busySpaceXPositionVectorList[i];
			// Busy intervals are clamped to stay RoadLimitMoveOffset inside the road edges.
			if (tempSpaceXPositionVector.x < -ConstDataConfigure.RoadOffsetLimit + ConstDataConfigure.RoadLimitMoveOffset)
			{
				tempSpaceXPositionVector.x = -ConstDataConfigure.RoadOffsetLimit + ConstDataConfigure.RoadLimitMoveOffset;
				busySpaceXPositionVectorList[i] = tempSpaceXPositionVector;
			}
			if (tempSpaceXPositionVector.y > ConstDataConfigure.RoadOffsetLimit - ConstDataConfigure.RoadLimitMoveOffset)
			{
				tempSpaceXPositionVector.y = ConstDataConfigure.RoadOffsetLimit - ConstDataConfigure.RoadLimitMoveOffset;
				busySpaceXPositionVectorList[i] = tempSpaceXPositionVector;
			}

			//检测小于限制值的，和大于限制值的
			minXIndex = freeSpaceXPositionVectorList.Count;
			maxYIndex = freeSpaceXPositionVectorList.Count;
			for (int j = 0; j < freeSpaceXPositionVectorList.Count; j++)
			{
				if (freeSpaceXPositionVectorList[j].x <= busySpaceXPositionVectorList[i].x)
				{
					minXIndex = j;
				}
				if (maxYIndex == freeSpaceXPositionVectorList.Count)
				{
					if (freeSpaceXPositionVectorList[j].y >= busySpaceXPositionVectorList[i].y)
					{
						maxYIndex = j;
					}
				}
			}

			// If no such interval exists, the busy interval is widened to the outermost free edge,
			// so it covers that end of the road.
			if (minXIndex == freeSpaceXPositionVectorList.Count || maxYIndex == freeSpaceXPositionVectorList.Count)
			{
				tempSpaceXPositionVector = busySpaceXPositionVectorList[i];
				if (minXIndex == freeSpaceXPositionVectorList.Count)
				{
					minXIndex = 0;
					tempSpaceXPositionVector.x = freeSpaceXPositionVectorList[0].x;
				}
				if (maxYIndex == freeSpaceXPositionVectorList.Count)
				{
					tempSpaceXPositionVector.y = freeSpaceXPositionVectorList[maxYIndex - 1].y;
					maxYIndex--;
				}
				busySpaceXPositionVectorList[i] = tempSpaceXPositionVector;
			}

			//是同一个，插入
			if (minXIndex == maxYIndex)
			{
				tempSpaceXPositionVector.x = busySpaceXPositionVectorList[i].y;
				tempSpaceXPositionVector.y = freeSpaceXPositionVectorList[minXIndex].y;
				//先插入元素
				freeSpaceXPositionVectorList.Insert(minXIndex + 1, tempSpaceXPositionVector);

				tempSpaceXPositionVector.x = freeSpaceXPositionVectorList[minXIndex].x;
				tempSpaceXPositionVector.y = busySpaceXPositionVectorList[i].x;
				//然后改变原有元素
				freeSpaceXPositionVectorList[minXIndex] = tempSpaceXPositionVector;
			}
			else if (minXIndex < maxYIndex)
			{
				//不是同一个，除去之间的
				while (minXIndex + 1 < maxYIndex)
				{
					freeSpaceXPositionVectorList.RemoveAt(minXIndex + 1);
					maxYIndex--;
				}
				if (freeSpaceXPositionVectorList[minXIndex].y > busySpaceXPositionVectorList[i].x)
				{
					tempSpaceXPositionVector.x = freeSpaceXPositionVectorList[minXIndex].x;
					tempSpaceXPositionVector.y = busySpaceXPositionVectorList[i].x;
					freeSpaceXPositionVectorList[minXIndex] = tempSpaceXPositionVector;
				}
				if (freeSpaceXPositionVectorList[maxYIndex].x < busySpaceXPositionVectorList[i].y)
				{
					tempSpaceXPositionVector.x = busySpaceXPositionVectorList[i].y;
					tempSpaceXPositionVector.y = freeSpaceXPositionVectorList[maxYIndex].y;
					freeSpaceXPositionVectorList[maxYIndex] = tempSpaceXPositionVector;
				}
			}
		}

		//计算
		maxSpaceXPositionVector = Vector2.zero;
		closedIndex = -1;
		minDistance = float.MaxValue;
		currentDistance = 0;
		tempDirection = 0;
		// Iterates backward so RemoveAt does not shift unvisited entries; closedIndex always
		// points above i and is decremented to follow its interval.
		for (int i = freeSpaceXPositionVectorList.Count - 1; i >= 0; i--)
		{
			tempSpaceXPositionVector = freeSpaceXPositionVectorList[i];

			currentDistance = tempSpaceXPositionVector.y - tempSpaceXPositionVector.x;
			if (maxSpaceXPositionVector.y - maxSpaceXPositionVector.x < currentDistance)
			{
				maxSpaceXPositionVector = tempSpaceXPositionVector;
			}

			//可用空间比挑战的npc车还小
			if (currentDistance <= currentChallenger.npcWidth + ConstDataConfigure.RoadLimitMoveOffset)
			{
				freeSpaceXPositionVectorList.RemoveAt(i);
				if (closedIndex != -1)
					closedIndex--;
			}
			else
			{
				//右边的空间注意
				currentDistance = tempSpaceXPositionVector.x - (currentChallenger.XPosition - currentChallenger.npcWidth * 0.5f);
				if (currentDistance > -0.5f && Mathf.Abs(currentDistance) < minDistance)
				{
					minDistance = Mathf.Abs(currentDistance);
					closedIndex = i;
					tempDirection = Mathf.Abs(currentDistance) / currentChallenger.npcWidth;
				}

				//左边的空间注意
				currentDistance = (currentChallenger.XPosition + currentChallenger.npcWidth * 0.5f) - tempSpaceXPositionVector.y;
				if (currentDistance > -0.5f && Mathf.Abs(currentDistance) < minDistance)
				{
					minDistance = Mathf.Abs(currentDistance);
					closedIndex = i;
					tempDirection = -(Mathf.Abs(currentDistance) / currentChallenger.npcWidth);
				}
			}
		}
		// With no usable edge, the challenger steers toward the centre of the widest interval,
		// unless it is already within RoadLimitMoveOffset of it.
		if (closedIndex == -1)
		{
			tempDirection = 0;
			currentDistance = ((maxSpaceXPositionVector.x + maxSpaceXPositionVector.y) * 0.5f - currentChallenger.XPosition);
			if (currentDistance > ConstDataConfigure.RoadLimitMoveOffset)
			{
				tempDirection = currentDistance / currentChallenger.npcWidth;
			}
			else if (currentDistance < -ConstDataConfigure.RoadLimitMoveOffset)
			{
				tempDirection = -(Mathf.Abs(currentDistance) / currentChallenger.npcWidth);
			}
		}
		else
		{
			maxSpaceXPositionVector = freeSpaceXPositionVectorList[closedIndex];
			// A chosen edge may still be vetoed by ChangeLaneDecide.
			tempDirection = ChangeLaneDecide(tempDirection);
		}

		//完成算法，规约控制输出
		if (tempDirection > 0.001f)
		{
			if (tempDirection < ConstDataConfigure.RoadLimitMoveOffset)
			{
				tempDirection = ConstDataConfigure.RoadLimitMoveOffset;////缓挂B
			}
			else if (tempDirection > 1)
			{
				tempDirection = 1;
			}
		}
		else if (tempDirection < -0.001f)//反过来
		{
			if (tempDirection > -ConstDataConfigure.RoadLimitMoveOffset)
			{
				tempDirection = -ConstDataConfigure.RoadLimitMoveOffset;////缓挂B
			}
			else if (tempDirection < -1)
			{
				tempDirection = -1;
			}
		}
		else
		{
			tempDirection = 0;
		}

		return tempDirection;
	}

	/// <summary>
	/// 要变道，变道决策
	/// </summary>
	/// <returns></returns>
	public float ChangeLaneDecide(float laneChangeDirection, bool playerInSideFlag = false)
	{
		// With the player beside, an extra lateral margin applies, and any forward car overlapping
		// the player's X makes the challenger hold its line.
		float playerBehindOffset = 0;
		if (playerInSideFlag)
		{
			playerBehindOffset = ConstDataConfigure.ChallengeNpcDetectionPlayerBackwardAdditionOffset;
			for (int i = 0; i < challengerForwardTrafficNpcList.Count; i++)
			{
				if (Mathf.Abs(gameControlCenter.playerCar.XPosition - challengerForwardTrafficNpcList[i].XPosition) < gameControlCenter.playerCar.width * 0.5f + challengerForwardTrafficNpcList[i].npcWidth * 0.5f 
					)
				{
					laneChangeDirection = 0;
					Debug.Log("keep Straight");
					return laneChangeDirection;
				}
			}
		}

		// Only moves of 0.25 or more in either direction are checked; smaller values pass through
		// unchanged.
		if (laneChangeDirection >= 0.25f)
		{
			//如果处于右侧车道，不能向右变道
			for (int i = 0; i < challengerForwardTrafficNpcList.Count; i++)
			{
				// Cancels a right move when the challenger is already right of lane 3's centre and
				// a forward car sits to its right within half that car's width plus 1.5 challenger
				// widths plus the margin.
				if (challengerForwardTrafficNpcList[i].XPosition > currentChallenger.XPosition &&
					challengerForwardTrafficNpcList[i].XPosition < currentChallenger.XPosition + challengerForwardTrafficNpcList[i].npcWidth * 0.5f + currentChallenger.npcWidth * 1.5f + playerBehindOffset &&
					currentChallenger.XPosition > ConstDataConfigure.GetRoadLaneCenterXOffset(3)
					)
				{
					laneChangeDirection = 0;
					Debug.Log("Right disable " + Time.time);
				}
			}
		}
		else if (laneChangeDirection <= -0.25f)
		{
			//如果处于左侧车道，不能向左变道
			for (int i = 0; i < challengerForwardTrafficNpcList.Count; i++)
			{
				// Mirror of the right-side veto for moves left of lane -3's centre.
				if (challengerForwardTrafficNpcList[i].XPosition < currentChallenger.XPosition &&
					challengerForwardTrafficNpcList[i].XPosition > currentChallenger.XPosition - challengerForwardTrafficNpcList[i].npcWidth * 0.5f - currentChallenger.npcWidth * 1.5f - playerBehindOffset &&
					currentChallenger.XPosition < ConstDataConfigure.GetRoadLaneCenterXOffset(-3))
				{
					laneChangeDirection = 0;
					Debug.Log("Left disable " + Time.time);
				}
			}
		}

		return laneChangeDirection;
	}
	#endregion FixedUpdate

	#region public properties and functions
	/// <summary>
	/// 创建交通车
	/// </summary>
	/// <param name="targetNpcMaker"></param>
	/// <returns></returns>
	public TrafficNpc CreateTrafficNpc(NpcMaker targetNpcMaker)
	{
		// Returns null when the cap is reached or the roll fails; callers in Update ignore the
		// result.
		TrafficNpc resultTrafficNpc = null;

		if (currentTrafficNpcList.Count < currentMaxCount)
		{
			float roll = UnityEngine.Random.Range(0.0f, 1.0f);
			if (roll < npcMakerProbability)
			{
				int randomValue = 0;
				// Candidates are prefabs whose two-character prefix has no live car; when every
				// prefix is in use, the full list is used again.
				if (!testNpcPrefab)
				{
					npcCanUsePrefabList.Clear();
					npcCanUsePrefabList.AddRange(npcPrefabList);
					int count = npcCanUsePrefabList.Count;
					for (int i = count - 1; i >= 0; i--)
					{
						if (NpcPrefabBeenUsed(npcCanUsePrefabList[i].name))
						{
							npcCanUsePrefabList.RemoveAt(i);
						}
					}
					count = npcCanUsePrefabList.Count;
					if (count < 1)
					{
						npcCanUsePrefabList.Clear();
						npcCanUsePrefabList.AddRange(npcPrefabList);
					}
					count = npcCanUsePrefabList.Count;
					// Random.Range on ints excludes its maximum, so [0, count × 100) mod count
					// gives each index equally often. With count 3, each index gets 100 of the 300
					// values.
					randomValue = UnityEngine.Random.Range(0, count * 100) % count;
					// Counted before instantiation. Unity keeps the prefab name at the start of a
					// clone's name, so the despawn decrement hits the same key.
					IncreaseDictionaryValue(npcCanUsePrefabList[randomValue].name);
					//使用剩余预制体列表
					resultTrafficNpc = ((GameObject)GameObject.Instantiate(npcCanUsePrefabList[randomValue], targetNpcMaker.MyTransform.position + Vector3.forward * targetNpcMaker.MyTransform.localScale.z * 0.25f, targetNpcMaker.MyTransform.rotation)).GetComponent<TrafficNpc>();
				}
				else
				{
					// Test mode takes the fixed index and does not touch usedNpcDictionary.
					randomValue = testNpcPrefabIndex;
					//使用全局预制体列表
					resultTrafficNpc = ((GameObject)GameObject.Instantiate(npcPrefabList[randomValue], targetNpcMaker.MyTransform.position + Vector3.forward * targetNpcMaker.MyTransform.localScale.z * 0.25f, targetNpcMaker.MyTransform.rotation)).GetComponent<TrafficNpc>();
				}

				resultTrafficNpc.racerTransform = gameControlCenter.playerCar.MyTransform;
				resultTrafficNpc.direction = targetNpcMaker.direction;
				resultTrafficNpc.changeLaneSpeed = changeLaneSpeed;
				resultTrafficNpc.laneIndex = targetNpcMaker.laneIndex;
				if (sceneDirectionLight != null)
				{
					resultTrafficNpc.SetShadowPosition(shadowOffsetFlag.x, shadowOffsetFlag.z);
				}

				//设置车灯
				if (gameControlCenter.dataConfigure.currentTimeType == TimeType.Day)
				{
					resultTrafficNpc.ToggleLights(false);
				}
				else
				{
					resultTrafficNpc.ToggleLights(true);
				}

				//设置其对象速度
				int currentModelHourSpeed = 0;
				int currentIndicatorHourSpeed = 0;
				// Same-direction cars: for example, player 150, max 120, min 40, range 30 give a
				// model speed of 120 and Random.Range(90, 120), i.e. 90 to 119.
				if (resultTrafficNpc.direction > 0)
				{
					currentModelHourSpeed = (int)Mathf.Min(gameControlCenter.playerCar.currentHourSpeed, ConstDataConfigure.TrafficNpcMaxHourSpeed);

					currentIndicatorHourSpeed = UnityEngine.Random.Range((int)Mathf.Max(ConstDataConfigure.TrafficNpcMinHourSpeed + 2, currentModelHourSpeed - ConstDataConfigure.TrafficNpcRamdomHourSpeedRange), currentModelHourSpeed);
				}
				else
				{
					// Oncoming cars use half the capped speed. With the same numbers, the model
					// speed is 60 and the range is [max(21, 45), 60), i.e. 45 to 59.
					currentModelHourSpeed = (int)(Mathf.Min(gameControlCenter.playerCar.currentHourSpeed, ConstDataConfigure.TrafficNpcMaxHourSpeed) * 0.5f);

					currentIndicatorHourSpeed = UnityEngine.Random.Range((int)Mathf.Max(ConstDataConfigure.TrafficNpcMinHourSpeed * 0.5f + 1, currentModelHourSpeed - ConstDataConfigure.TrafficNpcRamdomHourSpeedRange * 0.5f), currentModelHourSpeed);
				}
				// The hour speed is converted to the car's per-second speed by dividing by
				// SecondSpeed2HourSpeed.
				resultTrafficNpc.currentSpeed = currentIndicatorHourSpeed / ConstDataConfigure.SecondSpeed2HourSpeed;

				resultTrafficNpc.MyTransform.parent = npcAndNpcMakerParent;

				//判断是否产生变道动作
				roll = UnityEngine.Random.Range(0.0f, 1.0f);
				if (roll < trafficNpcChangeLaneProbability)
				{
					resultTrafficNpc.enableChangeLaneAction = true;
					resultTrafficNpc.changeLaneActionOffset = ConstDataConfigure.TrafficNpcChangeLaneForwardOffset + UnityEngine.Random.Range(-ConstDataConfigure.TrafficNpcChangeLaneForwardOffsetRange, ConstDataConfigure.TrafficNpcChangeLaneForwardOffsetRange);
				}
				// Only successfully created cars are tracked.
				currentTrafficNpcList.Add(resultTrafficNpc);
			}
		}
		return resultTrafficNpc;
	}

	/// <summary>
	/// 创建挑战者
	/// </summary>
	/// <param name="challengerIndex"></param>
	/// <param name="targetNpcMaker"></param>
	/// <returns></returns>
	public ChallengeNpc CreateChallengeNpc(int challengerIndex, NpcMaker targetNpcMaker)
	{
		ChallengeNpc resultChallengeNpc = null;

		//限定创建挑战者index
		challengerIndex = Mathf.Clamp(challengerIndex, 0, challengeNpcPrefabList.Count - 1);

		// && binds before ||: the prefab's own transform is used when (first-time init and index
		// 0) or when no maker is given; otherwise it spawns at the maker with a random speed.
		if (ConstDataConfigure.ChallengerInitInFirstTime && challengerIndex == 0 || targetNpcMaker == null)
		{
			//创建第一辆挑战者
			resultChallengeNpc = (ChallengeNpc)GameObject.Instantiate(challengeNpcPrefabList[challengerIndex]);
		}
		else
		{
			//调配后面的挑战者
			resultChallengeNpc = (ChallengeNpc)GameObject.Instantiate(challengeNpcPrefabList[challengerIndex], targetNpcMaker.MyTransform.position, targetNpcMaker.MyTransform.rotation);

			float currentModelHourSpeed = gameControlCenter.playerCar.currentHourSpeed;

			// The float Random.Range includes both ends, so the speed can equal the player's.
			resultChallengeNpc.currentHourSpeed = UnityEngine.Random.Range(Mathf.Max(ConstDataConfigure.TrafficNpcMinHourSpeed + 2, currentModelHourSpeed - ConstDataConfigure.TrafficNpcRamdomHourSpeedRange), currentModelHourSpeed);
		}
		// Init runs before the timer, name and arrow are set up.
		resultChallengeNpc.Init(challengerIndex, gameControlCenter.playerCar.MyTransform);

		// Each new challenger resets the time limit and whether its countdown starts at once.
		challengeLeftTime = ConstDataConfigure.GetChallengeTime(challengerIndex);
		countChallengeLeftTime = ConstDataConfigure.CountChallengeTimeInFirstTime;
		resultChallengeNpc.performance.RacerName = ConstDataConfigure.GetChallengeName(challengerIndex);
		gameControlCenter.gamePlaymenu.challengeNpcArrowControl.SetNewChallenger(resultChallengeNpc);

		return resultChallengeNpc;
	}

	/// <summary>
	/// 结束挑战
	/// </summary>
	/// <param name="preChallenger"></param>
	public void EndChallenge(ChallengeNpc preChallenger)
	{
		// Clearing the reference stops challenger logic in Update and FixedUpdate and lets a new
		// one spawn after the cooldown.
		Destroy(currentChallenger.gameObject);
		currentChallenger = null;
	}


	/// <summary>
	/// 获取 Npc可以使用的控制值
	/// </summary>
	/// <returns></returns>
	public int controlDir(ChallengeNpc challenger)
	{
		return 0;
	}

	public bool NpcPrefabBeenUsed(string prefabName)
	{
		// Names must have at least two characters, or Substring throws.
		string keyString = prefabName.Substring(0, 2);
		if (usedNpcDictionary.ContainsKey(keyString) && usedNpcDictionary[keyString] > 0)
		{
			return true;
		}
		return false;
	}
	public void IncreaseDictionaryValue(string prefabName)
	{
		string keyString = prefabName.Substring(0, 2);
		if (usedNpcDictionary.ContainsKey(keyString))
		{
			usedNpcDictionary[keyString]++;
		}
		else
		{
			// First car of a prefix starts the count at 1.
			usedNpcDictionary.Add(keyString, 1);
		}
	}
	public void DecreaseDictionaryValue(string prefabName)
	{
		string keyString = prefabName.Substring(0, 2);
		if (usedNpcDictionary.ContainsKey(keyString))
		{
			usedNpcDictionary[keyString]--;
		}
		else
		{
			// A prefix with no entry is recorded at 0 rather than decremented.
			usedNpcDictionary.Add(keyString, 0);
		}
	}

	/// <summary>
	/// 更新Npc对象的声音大小
	/// </summary>
	public void UpdateTrafficNpcSoundValue()
	{
		// Applies the current global sound settings to every live car; the horn's mute follows
		// musicOn while its volume uses soundValue.
		for (int i = currentTrafficNpcList.Count - 1; i >= 0; i--)
		{
			currentTrafficNpcList[i].motoSound.mute = !ConstDataConfigure.soundOn;
			currentTrafficNpcList[i].motoSound.volume = ConstDataConfigure.soundValue;
			currentTrafficNpcList[i].hornSound.mute = !ConstDataConfigure.musicOn;
			currentTrafficNpcList[i].hornSound.volume = ConstDataConfigure.soundValue;
		}
	}
	#endregion public properties and functions
}
