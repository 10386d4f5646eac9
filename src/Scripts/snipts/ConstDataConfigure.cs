/*
 * Holds the game's tuning numbers for lanes, traffic NPCs, challenge rivals, racer performance and
 * scoring, plus small helpers built on them. Many getters derive from others, so one change can
 * shift several values. Indexed lookups clamp their index, so out-of-range requests return the
 * first or last entry. The static sound, music and control fields are filled by LoadOptions and
 * written back by SaveOptions. GetSoundVolume reads soundValue, so it uses the stored volume only
 * after LoadOptions has run. Comma-separated helpers turn bool, int, float and achievement arrays
 * into strings and back.
 */
using UnityEngine;

public class ConstDataConfigure
{
	public const float ChallengeAboveMinTime = 5f;
	public const float ChallengerIntervalTime = 6f;


	/// <summary>
	/// Set by LoadOptions from the stored integer and written back by SaveOptions through
	/// ControlType2Int.
	/// </summary>
	public static ControlType currentControlType;
	
	//小于0 左 大于、等于0右
	static float[] RoadLaneCenterXOffsets = new float[4]{0f,1.75f,3.30f,5};
	/// <summary>
	/// Clamps to -3..3, then reads the table by absolute value and negates it for left lanes. For
	/// example, 2 gives 3.30 and -2 gives -3.30. Index 0 takes the else branch and yields 0.
	/// </summary>
	public static float GetRoadLaneCenterXOffset(int index){
		index = Mathf.Clamp(index,-3,3);
		if(index > 0){
			return RoadLaneCenterXOffsets[index];
		}else{
			return -RoadLaneCenterXOffsets[Mathf.Abs(index)];
		}
	}
	//小于0 左 大于、等于0右
	public static float XPosition(int index){
		// Steps in half-lane units rather than whole lanes. For example, index 2 gives 3.75 * 0.5
		// * 2 = 3.75, and index -3 gives -5.625.
		index = Mathf.Clamp(index,-3,3);
		return LaneWidth * 0.5f * index;
	}
	/// <summary>
	/// Multiplier from metres per second to kilometres per hour, so 20 m/s becomes 72 km/h. Other
	/// getters below build on it.
	/// </summary>
	public static float SecondSpeed2HourSpeed{
		get{
			return 3.6f;
		}
	}
	public static float Meter2KiloMeter{
		get{
			return 0.001f;
		}
	}
	public static float RoadOffsetLimit{
		get{
			// With a 3.75 lane width this is 3.75 * 2 - 1 = 6.5.
			return LaneWidth * 2 - 1;
		}
	}
	public static float RoadLimitMoveOffset{
		get{
			return 0.05f;
		}
	}
	/// <summary>
	/// XPosition and RoadOffsetLimit both derive from this width. Changing it moves lane positions
	/// and the road offset limit together.
	/// </summary>
	public static float LaneWidth{
		get{
			return 3.75f;
		}
	}
	public static float LanePositionErrorRange{
		get{
			return 0.1f;
		}
	}
	public static string CarMakerTrigger{
		get{
			return "CarMakerTrigger";
		}
	}
	public static float MaxViewDistance{
		get{
			return 150f;
		}
	}
	public static float RoadDisableOffset{
		get{
			return 5f;
		}
	}
	public static float RoadEnableOffset{
		get{
			// Evaluates to 150 + 60 = 210, which is further out than RoadDisableOffset.
			return MaxViewDistance + 60;
		}
	}
	public static float TrafficNpcBehindDisableOffset{
		get{
			return 30;
		}
	}
	public static float TrafficNpcForwardDisableOffset{
		get{
			// Evaluates to 30 + 150 = 180.
			return TrafficNpcBehindDisableOffset + MaxViewDistance;
		}
	}
	public static float TrafficNpcRigidbodyDrag{
		get{
			return 10f;
		}
	}
	public static float TrafficNpcRigidbodyAngleDrag{
		get{
			// Angular drag is a quarter of linear drag, so 10 * 0.25 = 2.5.
			return TrafficNpcRigidbodyDrag * 0.25f;
		}
	}
	public static float TrafficNpcBrakeSecondSpeed{
		get{
			return 20f;
		}
	}
	//前方射线可以检测的最远距离
	public static float TrafficNpcRaycastForwardDistance{
		get{
			return 8f;
		}
	}
	//射线检测的最近距离
	public static float TrafficNpcRaycastMinDistance{
		get{
			return 0.02f;
		}
	}
	//前方斜方向检测的偏移量
	public static float TrafficNpcRaycastSlantDistance{
		get{
			return 2f;
		}
	}
	//斜方向检测的偏移量
	public static float TrafficNpcRaycastSlantOffset{
		get{
			// Half of TrafficNpcWidth, so 1 with the current width of 2.
			return TrafficNpcWidth * 0.5f;
		}
	}
	public static float TrafficNpcWidth{
		get{
			return 2f;
		}
	}
	//侧方向检测的偏移量
	public static float TrafficNpcRaycastSideDistance{
		get{
			return 0.65f;
		}
	}
	//侧方向检测的偏转角度
	public static float TrafficNpcRaycastSideAngle{
		get{
			return 60f;
		}
	}
	//侧方向检测的最远距离倍数
	public static float TrafficNpcRaycastSideScale{
		get{
			return 2f;
		}
	}
	//射线高度偏移
	public static float TrafficNpcRaycastHeightOffset{
		get{
			return 0.8f;
		}
	}
	//NPC的换道运动点偏移量
	public static float TrafficNpcChangeLaneForwardOffset{
		get{
			return 60f;
		}
	}
	public static float TrafficNpcChangeLaneForwardOffsetRange{
		get{
			return 15f;
		}
	}

	//两边一闪一闪时间（前进中）
	public static float TrafficNpcLightFlashInterval{
		get{
			return 0.5f;
		}
	}
	//碰撞过后大小车比较系数 大车:0.1 小车：1 要使得中间系数为0.5
	public static float TrafficNpcHitAggressivity{
		get{return 0.5f;}
	}
	//NPC碰撞速度分离值（中物理体脱离值）
	public static float TrafficNpcHitAngleVelocity(float mass,float carLength = 5){
		// Sets a floor of 1000 on mass, so lighter cars can never get more than 30.
		if(mass < 1000){
			mass = 1000;
		}
		//碰撞产生车身中线偏移
		if(carLength > 5){
			// Only cars longer than 5 are scaled, by length / 5 * 2. For example, mass 1500 with
			// length 10 becomes 1500 * 4 = 6000.
			mass *= carLength / 5 * 2;
		}
		// Gives an inverse relation to the adjusted mass. A 1000 mass returns 30, and the 6000
		// example above returns 5.
		return 30000f / mass;
	}
	public static float TrafficNpcHitMinDecreaseVelocity{
		get{
			return 5f;
		}
	}
	//NPC的高速速度
	public static float TrafficNpcMaxHourSpeed{
		get{
			return 140f;
		}
	}
	//代替1/2范围的值即可
	public static float TrafficNpcRamdomHourSpeedRange{
		get{
			return 30f;
		}
	}
	public static int TrafficNpcMaxCountLimit{
		get{
			return 12;
		}
	}
	//换道速度
	public static float ChangeLaneSecondSpeed{
		get{
			return 1f;
		}
	}
	public static float TrafficNpcMinHourSpeed{
		get{
			return 20f;
		}
	}
	public static float TrafficNpcAccelerationInterval{
		get{
			return 0.25f;
		}
	}
	//车辆最小碰撞速度
	public static float TrafficNpcCollisionInMinSecondSpeed{
		get{
			return 0.5f;
		}
	}
	public static float TrafficNpcCollisionInMinSecondSpeedScale{
		get{
			return 3;
		}
	}
	public static float ChallengeMaxCountIncreaseInterval{
		get{
			return 100;
		}
	}
	public static float NormalMaxCountIncreaseInterval{
		get{
			return 20;
		}
	}
	public static int NpcMakerDistanceOffset{
		get{
			return 25;
		}
	}
	public static int ChallengeTrafficNpcMinCountLimit{
		get{
			return 3;
		}
	}
	public static int ChallengeTrafficNpcMaxCountLimit{
		get{
			return 6;
		}
	}
	public static float ChallengerChangeLaneErrorProbability{
		get{
			return 0.1f;
		}
	}
	public static bool CountChallengeTimeInFirstTime{
		get{
			return false;
		}
	}
	public static bool ChallengerInitInFirstTime{
		get{
			return false;
		}
	}
	/// <summary>
	/// ChallengeTime, ChallengerName and ChallengeDefeatArardScore each hold 20 entries. The same
	/// index is meant to address one rival across all three tables.
	/// </summary>
	static float[] ChallengeTime = new float[]{100f,100f,100f,100f,100f,
		100f,100f,100f,100f,100f,
		100f,100f,100f,100f,100f,
		100f,100f,100f,100f,100f};
	static string[] ChallengerName = new string[]{"Rival 1","Rival 2","Rival 3","Rival 4","Rival 5",
		"Rival 6","Rival 7","Rival 8","Rival 9","Rival 10",
		"Rival 11","Rival 12","Rival 13","Rival 14","Rival 15",
		"Rival 16","Rival 17","Rival 18","Rival 19","Rival 20"};
	/// <summary>
	/// Rewards rise in blocks of five rivals: 1000 for indexes 0–4, 2000 for 5–9, 3500 for 10–14
	/// and 6000 for 15–19.
	/// </summary>
	static float[] ChallengeDefeatArardScore = new float[]{1000f,1000f,1000f,1000f,1000f,
		2000f,2000f,2000f,2000f,2000f,
		3500f,3500f,3500f,3500f,3500f,
		6000f,6000f,6000f,6000f,6000f};
	/// <summary>
	/// Clamping to the table bounds means index -1 returns the first entry and index 25 returns the
	/// last.
	/// </summary>
	public static float GetChallengeTime(int index){
		return ChallengeTime[Mathf.Clamp(index,0,ChallengeTime.Length - 1)];
	}
	public static string GetChallengeName(int index){
		return ChallengerName[Mathf.Clamp(index,0,ChallengerName.Length - 1)];
	}
	public static float GetChallengeDefeatArardScore(int index){
		return ChallengeDefeatArardScore[Mathf.Clamp(index,0,ChallengeDefeatArardScore.Length - 1)];
	}
	//TimeTrial 时的时间
	public static float TimeTrialTime{
		get{
			return 100;
		}
	}
	//TimeAttack 时的目标距离
	public static float TimeAttackTargetDistance{
		get{
			return 2000;
		}
	}
	//最小探测距离
	static float ChallengeNpcDetectionMinDistance{
		get{
			return ChallengeNpcDetectionDistance;
		}
	}
	static float ChallengeNpcDetectionMaxDistance{
		get{
			return 100;
		}
	}
	//NPC的探测距离范围
	public static float ChallengeNpcDetectionDistanceRange(float hourSpeed){
		// Interpolates linearly from 20 to 100 by the share of 450 km/h. For example, 225 km/h
		// gives 20 + 80 * 0.5 = 60. The speed is not clamped, so values above 450 go past 100.
		return ChallengeNpcDetectionMinDistance + (ChallengeNpcDetectionMaxDistance - ChallengeNpcDetectionMinDistance) * (hourSpeed / TrafficRacerPerformanceEngineMaxHourSpeed);
	}
	//最小探测击毁障碍物距离
	public static float ChallengeNpcDetectionDistance{
		get{
			// Evaluates to 80 * 0.25 = 20. This value is also the minimum for
			// ChallengeNpcDetectionDistanceRange and the base of the backward distance, which
			// becomes 30.
			return ConstDataConfigure.GetMaxChangeGearsHourSpeedOffset * 0.25f;
		}
	}
	//紧急减速探测距离
	public static float ChallengeNpcDetectionBackwardDistance{
		get{
			return ChallengeNpcDetectionDistance + 10f;
		}
	}
	//NPC后面探测发现障碍物的最小反应程度
	public static float ChallengeNpcDetectionBackwardObstructValue{
		get{
			return 1f;
		}
	}
	//紧急减速探测距离所使用的偏移值(x方向的)
	public static float ChallengeNpcDetectionPlayerBackwardXOffset{
		get{
			return 0.5f;
		}
	}
	//紧急减速探测距离所使用的偏移值(z方向的)
	public static float ChallengeNpcDetectionPlayerBackwardAdditionOffset{
		get{
			return 0.5f;
		}
	}
	//最大加速度的减速范围
	public static float ChallengeNpcEngineMaxSpeedDownRange{
		get{
			return 1 * SecondSpeed2HourSpeed;
		}
	}
	//Npc的加速效果体验
	public static float ChallengeNpcEngineAccelerationScale{
		get{
			return 3f;
		}
	}
	//NPC的颜色判定基于车身的颜色
	public static Color ChallengeNpcBodyColor{
		get{
			return Color.blue;
		}
	}
	//NPC转向变道的时间范围
	public static float ChallengeNpcRandomSideTime{
		get{
			return 0.5f;
		}
	}
	//出现挑战NPC的范围
	public static float ChallengeXBoundSpaceMinInterval{
		get{
			return 0.1f;
		}
	}
	//NPC转向变道的偏移量
	public static float ChallengeNpcMaxForwardOffset{
		get{
			return 60;
		}
	}
	public static float BeamDayIntensity{
		get{
			return 0.4f;
		}
	}
	public static float BeamNightIntensity{
		get{
			return 1.5f;
		}
	}
	//RacerMinHourSpeed 应该和  "TrafficRacerRchievementSpeeding"挂钩，（一旦这个值改变，会影响他的计算，包括存盘的文件也会改变）
	public static float RacerMinHourSpeed{
		get{
			return 10;
		}
	}
	public static float racerDistanceOffset{
		get{
			return 10.5f;
		}
	}
	public static float LowHourSpeedValue{
		get{
			return 60f;
		}
	}
	public static float HighHourSpeedValue{
		get{
			return 100f;
		}
	}
	
	//TopSpeed 容错距离
	public static float TopSpeedHourOffset{
		get{
			return 1;
		}
	}
	
	//TopSpeed 的奖励金币
	static Vector2 topSpeedCoinAeardRatioRange = new Vector2(1,25);//看金币的数量
	static Vector2 topSpeedCoinAwardSpeedRange = new Vector2(180,400);//根据Gear的比例计算速度的比例
	public static float TopSpeedCoinAwardRatio(float topSpeedValue){
		// Maps speeds from 180 to 400 onto 1 to 25. For example, 290 gives 0.5 * 24 + 1 = 13.
		// Because of Abs and no clamping, 70 also gives 13, and 620 gives 49.
		return (Mathf.Abs((topSpeedValue - topSpeedCoinAwardSpeedRange.x) / (topSpeedCoinAwardSpeedRange.y - topSpeedCoinAwardSpeedRange.x)) * (topSpeedCoinAeardRatioRange.y - topSpeedCoinAeardRatioRange.x) + topSpeedCoinAeardRatioRange.x);
	}
	
	//在达到冲刺值的多少速度时要改变Gears
	public static int[] ChangeGerasHourSpeed = new int[]{80,140,200};
	//根据速度获得变换齿轮的速度
	public static float GetChangeGearsHourSpeed(float speed){
		// Returns the first threshold the speed is below, or has passed by less than 2 km/h.
		// Traces: 50 gives 80, 81 gives 80, 100 gives 140, and exactly 80 gives 140. Speeds of 202
		// or more match nothing and keep the default of 80.
		float result = ChangeGerasHourSpeed[0];
		for(int i = 0;i< ChangeGerasHourSpeed.Length;i++){
			if(speed < ChangeGerasHourSpeed[i] || (speed > ChangeGerasHourSpeed[i] && speed < ChangeGerasHourSpeed[i] + 2)){
				result = ChangeGerasHourSpeed[i];
				break;
			}
		}
		return result;
	}
	//根据速度获得变换齿轮的速度
	public static float GetNextChangeGearsHourSpeed(float speed){
		// Returns the first threshold strictly above the speed. For example, 81 gives 140. Speeds
		// of 200 or more fall back to 50.
		float result = 50;
		for(int i = 0;i< ChangeGerasHourSpeed.Length;i++){
			if(speed < ChangeGerasHourSpeed[i]){
				result = ChangeGerasHourSpeed[i];
				break;
			}
		}
		return result;
	}
	public static float GetMinChangeGearsHourSpeed{
		get{
			return HighHourSpeedValue;
		}
	}
	public static float GetMaxHourSpeedAccelerationPercent{
		get{
			return 0.1f;
		}
	}
	//根据速度获得变换齿轮的速度误差
	public static float GetMaxChangeGearsHourSpeedOffset{
		get{return 80;}
	}
	//根据速度获得变换齿轮的速度误差的比例
	public static float GetMaxChangeGearsHourSpeedPercent{
		get{return 0.35f;}
	}
	//逆行车辆起始的速度界限值
	public static float OpposingLaneHourSpeedValue{
		get{
			return HighHourSpeedValue;
		}
	}
	
	//打滑Body起始的速度界限值
	public static float SlipHourSpeedValue{
		get{
			return 60f;
		}
	}
	//获得发动机速度范围
	public static float TrafficRacerPerformanceEngineMaxHourSpeed{
		get{
			return 450f;
		}
	}
	public static float TrafficRacerPerformanceMaxBrakingSecondSpeed{
		get{
			return 180f;
		}
	}
	public static float TrafficRacerPerformanceMaxFrame{
		get{
			return 300f;
		}
	}
	public static float TrafficRacerPerformanceMaxHandlingHourSpeed{
		get{
			return 30f;
		}
	}
	//危险超车的偏移范围
	public static float CloseOvertakesMaxPositionOffset{
		get{return 0.5f;}
	}
	//危险超车的概率
	public static float CloseOvertakesHornProbability{
		get{return 0.6f;}
	}
	public static float CloseOvertakesHornMinIntervalTime{
		get{return 2f;}
	}
	public static float CloseOvertakesMaxIntervalTime{
		get{return 3f;}
	}
	public static float CloseOvertakesAwardIntervalTime{
		get{return 0.03f;}
	}
	
	/// <summary>
	/// Twelve scores addressed by combo index. Negative indexes give 100, and index 11 or higher
	/// gives 1220.
	/// </summary>
	static int[] closeOvertakeScores = new int[]{100,200,300,400,500,600,700,800,900,1000,1100,1220};
	public static int GetCloseOverTakeScore(int closeOvertakeIndex){
		return closeOvertakeScores[Mathf.Clamp(closeOvertakeIndex,0,closeOvertakeScores.Length -1)];
	}
	public static int SquishCloseOvertakeScore{
		get{return 2500;}
	}

	//危险超车方向判定值
	public static float SideSlipDirectionValue{
		get{return 0.8f;}
	}
	
	//检测float的精度
	public static float FloatPrecision{
		get{return 0.0001f;}
	}
	/// <summary>
	/// Uses an absolute tolerance of 0.0001, so 1.00005 counts as equal to 1 but 1.0002 does not.
	/// </summary>
	public static bool FloatEqule(float a,float b){
		if(Mathf.Abs(a - b) < FloatPrecision){
			return true;
		}
		return false;
	}
	public static bool FloatEquleZero(float a){
		return FloatEqule(a,0);
	}

	//判定是否是 电脑的平台
	public static bool PcPlatform{
		get{
			// True for the Windows and macOS editors, standalone players and web players. Every
			// other runtime platform returns false.
			if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer|| Application.platform == RuntimePlatform.OSXWebPlayer|| Application.platform == RuntimePlatform.WindowsWebPlayer){
				return true;
			}
			return false;
		}
	}
	static float[] GravityControlPoints = new float[8]{
		0.01f,0.05f,0.1f,0.15f,0.2f,0.3f,0.4f,0.5f
	};

	static float[] GravityControlPointScales = new float[8]{
		0.25f,2f,4f,10f,10f,10f,10f,10f
	};
	//加速度转换为角速度矢量（返回值为 angelVelocity）
	public static float GravityControlScale(float value){
		// Dead zone: magnitudes below the first point of 0.01 return 0 before any scaling.
		if(Mathf.Abs(value) < GravityControlPoints[0]){
			return 0;
		}
		float result = 1;
		if(value < 0){
			result = -1;
		}else if(value > 0){
			result = 1;
		}
		return result * GravityControlMath(value);
	}
	//加速度转换为角速度矢量（返回值为角速度）
	public static float GravityControlMath(float value){
		value = System.Math.Abs(value);
		int i = 0;
		// Stops at the first point the magnitude is below. The band's scale is then taken from the
		// entry before it.
		for(;i<GravityControlPoints.Length;i++){
			if(i >= GravityControlPointScales.Length){
				break;
			}
			if(value < GravityControlPoints[i]){
				break;
			}
		}
		// Worked example: 0.12 stops at i = 3 (point 0.15), so it uses scale 4 and gives 0.48. A
		// value of 0.6 passes all eight points, uses scale 10 and gives 6. The output is linear
		// inside each band, with a jump at each band edge.
		if(i > 0){
			return GravityControlPointScales[i -1] * value;
		}else{
			return 0;
		}
	}

	public static float AudioSourceVolumeMaxDistance{
		get{return 25;}
	}
	public static float AudioSourceVolumeMinDistance{
		get{return 3;}
	}
	static float tempVolume = 0;
	/// <summary>
	/// Full soundValue inside 3 units, 0 beyond 25, and a linear fade between the two.
	/// </summary>
	public static float GetSoundVolume(float distance){
		tempVolume = 0;
		if(distance > AudioSourceVolumeMaxDistance){
			tempVolume = 0;
		}else if(distance < AudioSourceVolumeMinDistance){
			tempVolume = soundValue;
		}else{
			// For example, a distance of 14 gives (1 - 11 / 22) = 0.5 of soundValue. Exactly 25
			// reaches 0 through this formula.
			tempVolume = (1 - (distance - AudioSourceVolumeMinDistance) / (AudioSourceVolumeMaxDistance - AudioSourceVolumeMinDistance)) * soundValue;
		}
		return tempVolume;
	}
	public static float GetSoundVolume(Vector3 distance){
		return GetSoundVolume(distance.magnitude);
	}
	
	/// <summary>
	/// A null racer is created from the Resources prefab named by index + 1, so index 0 loads
	/// Racer1.
	/// </summary>
	public static Racer InitRacingRacer(Racer racer,int currentRacerIndex){
		if(racer == null){
			racer = ((GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Racers/Racer" + (currentRacerIndex +1)))).GetComponent<Racer>();
		}
		racer.enabled = true;
		// Runs for both new and passed-in racers, so a reused racer is re-enabled and
		// re-initialised too.
		racer.Init();
		return racer;
	}


	#region Load/Save PlayerSettings
	/// <summary>
	/// Missing keys default to on, full volume and control type 1. Any stored integer above 0
	/// counts as on.
	/// </summary>
	public static void LoadOptions(){
		//sound
		int tempInt = PlayerPrefs.GetInt("SoundOn",1);
		if(tempInt > 0)soundOn = true;
		else soundOn = false;
		soundValue = PlayerPrefs.GetFloat("SoundValue",1f);
		// Clamps stored volumes to 0..1 in case the saved data holds values outside that range.
		soundValue = Mathf.Clamp01(soundValue);
		//music
		tempInt = PlayerPrefs.GetInt("MusicOn",1);
		if(tempInt > 0)musicOn = true;
		else musicOn = false;
		musicValue = PlayerPrefs.GetFloat("MusicValue",1f);
		musicValue = Mathf.Clamp01(musicValue);
		//control
		currentControlType = Int2ControlType(PlayerPrefs.GetInt("ControlType",1));
	}
	
	/// <summary>
	/// The key names and the 1/0 encoding here must match LoadOptions, or saved settings will not
	/// be read back.
	/// </summary>
	public static void SaveOptions(){
		//sound
		int tempInt = 1;
		if(soundOn)tempInt = 1;
		else tempInt = 0;
		PlayerPrefs.SetInt("SoundOn",tempInt);
		PlayerPrefs.SetFloat("SoundValue",soundValue);
		//music
		if(musicOn)tempInt = 1;
		else tempInt = 0;
		PlayerPrefs.SetInt("MusicOn",tempInt);
		PlayerPrefs.SetFloat("MusicValue",musicValue);
		//control
		PlayerPrefs.SetInt("ControlType",ControlType2Int(currentControlType));
	}

	public static int ControlType2Int(ControlType type){
		return (int)type;
	}

	public static ControlType Int2ControlType(int typeValue){
		// Stored values outside 0..2 are clamped before the cast, so 5 becomes 2 and -1 becomes 0.
		typeValue = Mathf.Clamp(typeValue,0,2);
		return (ControlType)typeValue;
	}

	/// <summary>
	/// Shared static option state, loaded and saved above. soundValue also scales GetSoundVolume.
	/// </summary>
	public static bool soundOn = true;
	public static float soundValue = 1;

	public static bool updateSoundValue = false;

	public static bool musicOn = true;
	public static float musicValue = 1;

	public static bool updateMusicValue = false;

	#endregion

	//add method to deal with arry to string
	#region Array to String/string to array auxiliary method
	public static string Array2String(ref bool[] array){
		string ret = string.Empty;
		for(int i = 0;i<array.Length;i++){
			ret = ret + array[i].ToString() + ",";
		}
		if(ret.Length > 0){
			ret = ret.Substring(0,ret.Length - 1);
		}
		return ret;
	}
	
	public static string Array2String(ref float[] array){
		string ret = string.Empty;
		for(int i = 0;i<array.Length;i++){
			// Invariant culture keeps the decimal separator a dot, so it cannot collide with the
			// comma used between items.
			ret = ret + array[i].ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
		}
		if(ret.Length > 0){
			ret = ret.Substring(0,ret.Length - 1);
		}
		return ret;
	}
	
	public static string Array2String(ref int[] array){
		string ret = string.Empty;
		for(int i = 0;i<array.Length;i++){
			ret = ret + array[i].ToString() + ",";
		}
		if(ret.Length > 0){
			ret = ret.Substring(0,ret.Length - 1);
		}
		return ret;
	}
	
	public static string Array2String(System.Collections.Generic.List<AchievementRecord> array){
		string ret = string.Empty;
		for(int i = 0;i<array.Count;i++){
			ret = ret + array[i].ToShortString() + ",";
		}
		if(ret.Length > 0){
			ret = ret.Substring(0,ret.Length - 1);
		}
		return ret;
	}
	
	/// <summary>
	/// Fills the existing array in place, up to the shorter of the two lengths, and leaves extra
	/// elements untouched. An empty string splits into one empty item, which Parse rejects with a
	/// FormatException.
	/// </summary>
	public static void String2Array(ref bool[] array,string targetString){
		string[] strArray = targetString.Split(',');
		for(int i =0;i<strArray.Length && i<array.Length;i++){
			array[i] = bool.Parse(strArray[i]);
		}
	}
	
	public static void String2Array(ref int[] array,string targetString){
		string[] strArray = targetString.Split(',');
		for(int i =0;i<strArray.Length && i<array.Length;i++){
			array[i] = int.Parse(strArray[i]);
		}
	}
	
	public static void String2Array(ref float[] array,string targetString){
		string[] strArray = targetString.Split(',');
		for(int i =0;i<strArray.Length && i<array.Length;i++){
			array[i] = float.Parse(strArray[i], System.Globalization.CultureInfo.InvariantCulture);
		}
	}
	public static System.Collections.Generic.List<AchievementRecord> String2Array(string targetString){
		System.Collections.Generic.List<AchievementRecord> result = new System.Collections.Generic.List<AchievementRecord>();
		string[] strArray = targetString.Split(',');
		for(int i =0;i<strArray.Length;i++){
			// Drops records whose parsed id is -1, so the result can hold fewer records than there
			// are comma-separated items.
			AchievementRecord temp = AchievementRecord.ShortParse(strArray[i]);
			if(temp.achievementId != -1){
				result.Add(temp);
			}
		}
		return result;
	}
	#endregion



	//UILabelTime
	public static string GetDayTypeString(float secondValue,int decimals = 0,bool longType = false){
		string result = string.Empty;
		if(decimals > 0){secondValue = (float)System.Math.Round(secondValue,decimals);}
		int temp = Mathf.FloorToInt(secondValue);
		int hour = temp / (60 * 60);
		int minute = (temp % (60 * 60)) / 60;
		int second = temp % 60;
		if(longType){result += (hour.ToString("D2") + ":" + minute.ToString("D2") + ":" + second.ToString("D2"));}
		else{result += ((hour * 60 + minute).ToString("D2") + ":" + second.ToString("D2"));}
		if(decimals > 0){
			// Formats the fractional part, such as "0.68", and drops its leading 0 so only the
			// separator and digits are appended.
			result += (secondValue - temp).ToString("F" + decimals.ToString()).Substring(1);
		}
		return result;
	}

	public static int MaxCoinsCount{
		get{return int.MaxValue;}
	}
	//剩余小于x帧的时候开始计算时间
	public static int CalculateLeftFrameInterval{
		get{return 2;}
	}
	//MaxCoins是否可以买断
	public static bool MaxCoinsCountGainCut{
		get{return true;}
	}
	//Buy和Gain是分开统计的，所以要不同对待
	public static bool MaxCoinsCountBuyCut{
		get{return true;}
	}
	public static int HighScoreRrecordCount{
		get{return 1;}
	}
	public static int ShowRateMenuNeedNewRecordCount{
		get{return 10;}
	}
	public static bool ShowAchievement{
		get{return true;}
	}
}
