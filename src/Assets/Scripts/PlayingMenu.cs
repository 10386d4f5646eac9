/*
 * Runs the in-race HUD and turns touch, tilt and keyboard input into driving commands for the
 * player car. Init subscribes the button handlers, picks the starting lamp state, and moves each
 * info panel on or off screen to suit the game mode. Update then runs every frame: it counts down
 * the start-light sequence, copies controlVector into playerCar while the game is running, and
 * recomputes score, distance, speed and the mode's timers. Text is rewritten only on frames where
 * the freshInfo throttle fires, while panel slides and colour pulses advance every frame.
 * ShowOvertakeScore and DefeateChallenger add to the score and start floating labels or a chain of
 * HOTween notifications. Init copies dataConfigure and playerCar from gameControlCenter, and
 * Update dereferences both.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;



public class PlayingMenu : MonoBehaviour {
	//游戏数据对象的引用
	public GameControlCenter gameControlCenter;
	
	/// <summary>
	/// Copied from gameControlCenter in Init. The code reads it for the game mode, time of day and
	/// road type, and calls PlaySound on it for every sound effect here.
	/// </summary>
	public DataConfigure dataConfigure;
	
	/// <summary>
	/// Guards Show and Hide so each one scales the control and info roots only when the visible
	/// state actually changes.
	/// </summary>
	public bool inShowing = false;
	
	//暂停按钮
	public tk2dUIItem pauseButton;
	
	//玩家控制
	public float hornMinInterval = 2f;	//喇叭声最小的间隔
	/// <summary>
	/// Update lowers this only while it is non-negative, so it stops just below zero. LoopHorn
	/// plays a horn only when the value is below zero and then resets it to hornMinInterval, so
	/// presses closer together than that interval make no sound.
	/// </summary>
	public float hornIntervalLeftTime = 2f;//喇叭声的剩余时间
	
	/// <summary>
	/// Applied through SetSpriteListAlpha and SetSpritetAlpha by the down and up handlers. Init
	/// calls the up handler for every steering and pedal button, so they all start at
	/// ButtonUpSpriteAlpha.
	/// </summary>
	public float ButtonDownSpriteAlpha  = 1.0f;	//按下状态下按钮贴图的alpha值
	public float ButtonUpSpriteAlpha = 0.6f;	//松开状态下按钮贴图的alpha值
		
	/// <summary>
	/// Throttle period for text updates. With 0.1 s, Update sets freshInfo about ten times a
	/// second, and only those frames rewrite the score, distance, speed and timer text.
	/// </summary>
	public float freshInfoInterval = 0.1f;	//刷新速度和距离信息的时间
	
	/// <summary>
	/// Absolute X that Init gives to panels a mode does not use. Other panels are instead moved by
	/// the relative hideXPositionOffset.
	/// </summary>
	public float infoHideXLocalPosition = -8f;	//隐藏各种信息面板时的XLocalPosition值
	
	public string challengeTimeLeftPrependStr = "Countdown Time";	//Challenge模式下挑战赛的剩余时间描述
	
	public float challengerNotificationTweenTime = 0.3f;	//缩放挑战赛通知对象的时间
	public float challengerNotificationDuration = 3f;	//挑战赛通知显示的时间
	
	public string challengeDefeatedCountDownStr = "Countdown Time Left ";	//成功挑战下一场游戏倒计时的开头
	public string challengeDefeatedCountDownSecondStr ="S";	//成功挑战下一场游戏倒计时的结尾
	
	/// <summary>
	/// Largest distance per unscaled second the health-bar mask moves toward its target in the two
	/// free modes. The bar slides rather than jumps, and it keeps moving even when timeScale is
	/// reduced.
	/// </summary>
	public float carFrameMoveSpeed = 0.15f;	//车辆车架移动的速度
	
	/// <summary>
	/// Rate passed to Mathf.MoveTowards for the X of the high-speed, opposing-lane and
	/// close-overtake panels, in units per scaled second.
	/// </summary>
	public float infoTextMoveSpeed = 1f;	//大连击和大连击次数信息滚动的速度
	/// <summary>
	/// Init records each stats panel's authored X as its show position and then parks it this far
	/// away. The high-speed panel goes to +offset; the opposing-lane and close-overtake panels go
	/// to −offset. For example, an offset of 3 and an authored X of 1 start the high-speed panel at
	/// 4.
	/// </summary>
	public float hideXPositionOffset = 3f;	//隐藏时相对于显示状态在X轴上的偏移量
	
	/// <summary>
	/// Multiplies the world X passed to ShowOvertakeScore to give the label's UI X. With 0.25, an
	/// overtake at x = 8 spawns its label at UI X 2.
	/// </summary>
	public float closeOvertakePositionScale = 0.25f;	//超车位置转换为UI位置的比率
	
	public bool FoldFlag_BeginFlag_PlayerControls;
	//玩家控制相关
	public Racer playerCar;	//玩家控制的游戏对象
	
	/// <summary>
	/// x is steering in [-1, 1]: buttons set ±1, tilt is clamped, and the keyboard uses the
	/// Horizontal axis. y is throttle: 1 accelerate, -1 brake, 0 neither. Update copies both into
	/// playerCar on every Runing frame.
	/// </summary>
	public Vector2 controlVector;	//玩家控制的二维向量
	
	//四种控制模式的菜单
	public GameObject[] controlButtonMenuTypes;	
	/// <summary>
	/// ToggleControlButtons shows and hides this by scaling it to one or to zero.
	/// </summary>
	public Transform controlButtonParent;	//四种控制模式的菜单的父对象
	
	/*****按钮加贴图列表*****/
	//左拐
	public List<tk2dUIItem> turnLeftButtons;
	/// <summary>
	/// Each control layout can bring its own steering button and sprites, so the handlers test
	/// membership with Contains rather than comparing with a single button.
	/// </summary>
	public List<tk2dSprite> turnLeftSprites;
	/// <summary>
	/// Scratch colour that SetSpritetAlpha overwrites on every call; no value carries over from one
	/// call to the next.
	/// </summary>
	Color turnleftSpriteColor;
	
	//右拐
	public List<tk2dUIItem> turnRightButtons;
	public List<tk2dSprite> turnRightSprites;
	Color turnRightSpriteColor;
	
	//刹车
	public ButtonDownControl brakeDownControl;	//用于在XYZ轴旋转时刹车按钮不往复按下
	public List<tk2dUIItem> brakeButtons;
	public List<tk2dSprite> brakeButtonSprites;
	Color brakeButtonSpriteColor;
	
	
	/// <summary>
	/// Kept alongside accelerationDown so that releasing one pedal falls back to the other if it is
	/// still held. For example, releasing accelerate while brake is down sets y to -1 instead of 0.
	/// </summary>
	public bool brakeDown;	//用状态位记录刹车按钮的状态
	
	//加油
	public ButtonDownControl accelerationDownControl;	//用于在XYZ轴旋转时加油按钮不往复按下
	public List<tk2dUIItem> accelerationButtons;
	public List<tk2dSprite> accelerationSprites;
	Color accelerationSpriteColor;

	/// <summary>
	/// In AutoAcceleration, Update forces this true every frame, so releasing the accelerate button
	/// clears it only until the next frame.
	/// </summary>
	public bool accelerationDown;	//用状态位记录加油按钮的状态
	
	//切换游戏界面视野方向按钮
	public tk2dUIItem changeCameraViewButton;
	
	//车辆灯按钮
	public tk2dUIItem carLampButton;
	/// <summary>
	/// One sprite per lamp state. SetRacerLampState leaves only the sprite at the chosen index
	/// active, and the array length is the cycle length used by NextRacerLampState.
	/// </summary>
	public tk2dSprite[] lampSprites;
	/// <summary>
	/// Index into lampSprites, also passed on to playerCar.SetLampState.
	/// </summary>
	public int currentLampState;	//记录当前车灯的打开状态

	//喇叭
	public tk2dUIItem hornButton;
	/// <summary>
	/// Scratch colour for the horn sprite's alpha change, used the same way as the other sprite
	/// colour fields.
	/// </summary>
	Color hornButtonSpriteColor;
	public tk2dSprite hornButtonSprite;
	public bool FoldFlag_EndFlag_PlayerControls;
	
	public bool FoldFlag_BeginFlag_Info;
	public bool FoldFlag_BeginFlag_CommunalRuningInfo;
	
	
	/*****玩家实时信息部分*****/
	public Transform racerInfoParent;	//玩家实时信息部分的父对象，用来控制整体的显示
	
	/// <summary>
	/// Starts at its serialized value, so the first text refresh happens once it drops below zero.
	/// </summary>
	public float freshInfoLeftTime;	//用于刷新速度和距离信息的剩余时间

	//刷新速度和距离信息的标志
	public bool freshInfo;	
	
	//显示的distance与车体z轴上的坐标的比率
	public float distanceShowPosition = 1/10;	
	
	//显示车辆驾驶距离数值ui的特征化属性
	public PropertyAccessor distancePropertyAccessor;
	/// <summary>
	/// Outside Casual, refresh frames set this to playerCar.ZPosition × Meter2KiloMeter with two
	/// decimals.
	/// </summary>
	public tk2dTextMesh distanceTextMesh;
	public MeshFilter distanceTextMeshFilter;
	
	//公里数符号的特征化属性
	public PropertyAccessor kilometerSprite;
	
	//显示得分的特征化属性
	public PropertyAccessor scorePropertyAccessor;
	/// <summary>
	/// Shows totalScore truncated to an int.
	/// </summary>
	public tk2dTextMesh scoreTextMesh;
	
	//玩家的总得分
	public float totalScore;

	//超车获取的分数
	public float overTakeScore;
	
	//驾驶距离相关分数
	public float distanceScore;	//驾驶距离对应的分数
	/// <summary>
	/// Update multiplies this directly by playerCar.ZPosition. A ZPosition of 1500 with a ratio of
	/// 0.1 gives a distance score of 150.
	/// </summary>
	public float distanceScoreMetterRatio;	//10米对应的分数，由设计师控制
	
	//大连击时间相关分数
	public float hightSpeedScore;	//大连击时间对应的分数
	/// <summary>
	/// hightSpeedScore is totalHighSpeedTime × this. For example, 12.5 s at 20 gives 250.
	/// </summary>
	public float hightSpeedScoreSceondRatio;	//1秒大连击时间对应的分数，由设计师控制
	
	//反向车道驾驶时间相关分数
	public float opposingLaneScore;	//反向车道驾驶时间对应的分数
	/// <summary>
	/// opposingLaneScore is totalOpposingLaneTime × this. For example, 3 s at 20 gives 60.
	/// </summary>
	public float opposingLaneScoreSceondRatio;	//1秒反向车辆驾驶时间对应的分数，由设计师控制
	
	//挑战赛相关分数
	public float challengeCountTimeTotalLeft;	//挑战赛获取的剩余时间和对应的分数
	/// <summary>
	/// DefeateChallenger adds to this from GetChallengeDefeatArardScore, and it goes into
	/// totalScore. Init does not reset it, and neither does Init reset challengeCountTimeTotalLeft.
	/// </summary>
	public float challengeAwardTotalScore;	//挑战赛获取的得分总和
	
	//显示速度信息的特征化属性
	public PropertyAccessor speedInfoTransform;
	/// <summary>
	/// Refresh frames write the floor of playerCar.currentHourSpeed here in every mode, Casual
	/// included.
	/// </summary>
	public tk2dTextMesh speedTextMesh;
	
	/*****速度数值动态进度条
	 * 进度条默认所在的X轴的值为speedMaskPositionLimit.x，
	 * 满速度时所在的X轴的值为speedMaskPositionLimit.y******/
	public Transform speedMask;
	/// <summary>
	/// The bar's X is set, not slid, and only on refresh frames. This differs from the health mask,
	/// which moves a little every frame.
	/// </summary>
	public Vector2 speedMaskPositionLimit;	//进度条所在X轴的范围
	
	//进度条的父对象的本地位置
	public Vector3 speedMaskPosition;
	
	/*****速度数值动态进度条部分结束******/
	/***** 玩家实时信息部分结束*****/
	
	/***** 玩家实时模式显示信息部分*****/
	public bool FoldFlag_BeginFlag_GameModeInfo;
	
	//挑战模式剩余时间的属性
	public PropertyAccessor challengeTimeInfoTransform;
	public tk2dTextMesh challengeTimeLeftTextMesh;
	/// <summary>
	/// Copied each frame from npcFactory.challengeLeftTime in Challenge mode. It drives the
	/// game-over check, the countdown text and the low-time warning.
	/// </summary>
	public float challengeTimeLeft;
	
	//成功挑战下一场游戏的胜利持续时间和陈述
	public float challengeDefeatedWinDuration;
	public string challengeDefeatedWinStr;
	
	//成功挑战下一场游戏的胜利持续时间和陈述
	public float challengeDefeatedComingDuration;
	/// <summary>
	/// Text BeginShowChallengeDefeatedNotification shows when another rival remains.
	/// </summary>
	public string challengeDefeatedComingStr;

	//成功挑战下一场游戏的倒计时时间的高亮标志
	public bool challengeDefeatedLeftTimeTweenHighLightFlag;
	
	//成功挑战下一场游戏的倒计时时间高亮的时间间隔
	public float challengeDefeatedLeftTimeTweenHighLightInterval;
	
	//成功挑战下一场游戏的倒计时时间正常的时间间隔
	public float challengeDefeatedLeftTimeTweenNormaltInterval;
	
	//成功挑战下一场游戏的倒计时时间的剩余时间
	public float challengeDefeatedLeftTimeTweenLeftTime;
	
	//成功挑战下一场游戏的倒计时时间的高亮值和正常值
	public Color challengeDefeatedLeftTimeTweenHighLightColor;
	/// <summary>
	/// After a defeat, the time text is lerped between these two colours. In the highlight phase
	/// the colour is normal + (left / highlightInterval) × (highlight − normal), fading from
	/// highlight to normal as time runs out. The flag then flips, and the next phase fades back the
	/// other way using the normal interval.
	/// </summary>
	public Color challengeDefeatedLeftTimeTweenNormalColor;
	

	/***警示提示相关变量***/
	//成功挑战下一场游戏的倒计时时间警示提示的高亮标志
	public bool challengeDefeatedLeftTimeWarningHighLightFlag;
	
	//成功挑战下一场游戏的倒计时时间警示提示高亮的时间间隔
	public float challengeDefeatedLeftTimeWarningHighLightInterval;
	
	//成功挑战下一场游戏的倒计时时间警示提示正常的时间间隔
	public float challengeDefeatedLeftTimeWarningNormaltInterval;
	
	//成功挑战下一场游戏的倒计时时间警示提示的剩余时间
	public float challengeDefeatedLeftTimeWarningLeftTime;

	//成功挑战下一场游戏的倒计时时间警示提示的下限
	public float challengeDefeatedLeftTimeMinWarningLeftTime;
	
	//成功挑战下一场游戏的倒计时时间警示提示的高亮值和正常值
	public Color challengeDefeatedLeftTimeWarningHightLightColor;
	/// <summary>
	/// Colours for the low-time warning pulse, which uses the same alternating lerp as the defeat
	/// pulse. BeginShowChallengeDefeatedNotification also restores this normal colour when the
	/// defeat pulse ends.
	/// </summary>
	public Color challengeDefeatedLeftTimeNormalColor;
	
	/// <summary>
	/// Update starts this while the challenge time is under the warning threshold, a current
	/// challenger exists and the state is Runing. It stops the sound when those conditions fail,
	/// and on every frame whose state is not Runing.
	/// </summary>
	public AudioSource challengeDefeatedLeftTimeWarningSound;//成功挑战下一场游戏的倒计时时间警示提示的音效
	/***警示提示相关变量***/
	
	
	
	/***成功挑战下一场游戏的Award显示相关变量***/
	
	//成功挑战下一场游戏的Award闪烁时间
	public float challengeDefeatedLeftTimeAwardCoinsTime;
	
	//成功挑战下一场游戏的Award闪烁位置偏移
	public Vector2 challengeDefeatedLeftTimeAwardCoinsTweenPosition;
	
	//成功挑战下一场游戏的Award数值对象
	public tk2dTextMesh challengeDefeatedLeftTimeAwardCoins;
	
	//计算challengeDefeatedLeftTimeAwardCoins对应的数值后两个coin符号的偏移距离所需要的字符串宽度
	public float challengeDefeatedLeftTimeAwardCoinsTextWidth;
	
	//成功挑战下一场游戏的Award对应的coin符号对象
	public tk2dSprite challengeDefeatedLeftTimeAwardCoinSprite;
	
	/***成功挑战下一场游戏的Award显示相关变量结束***/
	

	/***挑战赛倒计时相关变量***/
	//挑战赛倒计时对象
	public Transform challengeDefeatedCountdownTimeLeftTransform;

	//挑战赛倒计时背景
	public tk2dSprite challengeDefeatedCountdownTimeLeftBackdrop;
	
	//挑战赛倒计时的时间标签
	public tk2dTextMesh challengeDefeatedCountdownTimeLeft;
	
	//挑战赛倒计阶段提示标签
	public tk2dTextMesh challengeDefeatedCountdownNotification;
	/***挑战赛倒计时相关变量***/


	//目标对手箭头
	public ChallengeNpcArrow challengeNpcArrowControl;
	
	//显示挑战赛对手Index的特征化属性
	public PropertyAccessor challengeIndexPropertyAccessor;
	/// <summary>
	/// Challenge index digits. The total-count label is placed after them using the mesh width
	/// below.
	/// </summary>
	public tk2dTextMesh challengeIndexTextMesh;
	/// <summary>
	/// Update reads this mesh's bounds width to set challengeTotalCountPropertyAccessor's X, so the
	/// total label follows the index digits.
	/// </summary>
	public MeshFilter challengeIndesMeshFilter;
	
	//用于调整"|"的位置的目前挑战赛Index的属性，
	//Casual模式和TwoWayFourLane模式下需要隐藏，通过调节X轴上的值来实现
	public PropertyAccessor challengeTotalCountPropertyAccessor;
	

	//显示定时赛剩余时间的特征化属性
	public PropertyAccessor timeTrialInfoTransform;
	public tk2dTextMesh timeTrialTimeLeftTextMesh;
	/// <summary>
	/// For TimeTrial, Init sets this from ConstDataConfigure.TimeTrialTime. Update then counts it
	/// down and ends the game once it goes below zero.
	/// </summary>
	public float timeTrialTimeLeft;
	
	//显示限时赛信息的特征化属性
	public PropertyAccessor timeAttackTImeUseInfoTransform;
	public tk2dTextMesh timeAttackTimeUsedTextMesh;
	/// <summary>
	/// Init sets this to zero for TimeAttack, and Update adds scaled time to it in that mode.
	/// </summary>
	public float timeAttackTimeUsed;
	
	public PropertyAccessor timeAttackDistanceLeftInfoTransform;
	/// <summary>
	/// Kilometres left to the TimeAttack target, with two decimals.
	/// </summary>
	public tk2dTextMesh timeAttackDistanceLeftTextMesh;//限时赛距离目标位置
	public MeshFilter timeAttackDistanceLeftMeshfilter;	//记录timeAttackDistanceLeftTextMesh中的宽度占据的mesh情况
	public PropertyAccessor timeAttackDistanceLeftUnitTransform;	//"km" transform
	/// <summary>
	/// Init moves this panel to infoHideXLocalPosition in Casual, Challenge, TimeTrial and
	/// TimeAttack. Only the two free modes keep the health panel visible.
	/// </summary>
	public PropertyAccessor carFrameInfoTransform;

	public Transform carFrameMask;	//车架状态的进度条，默认在右方，满状态下在左方
	
	//血量进度条的父对象的本地位置限制
	public Vector2 carFrameMaskPositionLimit;
	
	//血量进度条的父对象的本地位置
	public Vector3 carFrameMaskPosition;
	
	
	/// <summary>
	/// Init gives it npcFactory and dataConfigure and shows it only in Casual. Every other mode
	/// Init handles deactivates it.
	/// </summary>
	public TrafficDensity casualTrafficDensity;

	/***玩家实时模式显示信息部分结束***/
	public bool FoldFlag_EndFlag_GameModeInfo;
	
	public bool FoldFlag_EndFlag_CommunalRuningInfo;
	
	public bool FoldFlag_BeginFlag_StatisticsInfo;
	
	/***玩家大连击超车统计信息部分***/
	public float overtakesleftTime;	//大连击近距离超车次数统计的持续时间；
	
	public Vector3 infoTargetLocalPosition;	//各种信息面板相对父对象的本地坐标

	/*****大连击统计信息*****/
	float highSpeedshowPosition;
	
	//大连击统计面板的属性化对象
	public PropertyAccessor highSpeedPropertyAccessor;
	
	/// <summary>
	/// Shows currentHighSpeedTime with two decimals. Update clears it every frame the car is not at
	/// top speed.
	/// </summary>
	public tk2dTextMesh highSpeedTime;	//大连击时间统计标签
	
	public float highSpeedShowXlocalPosition;	//显示在屏幕上时相对父对象的XLocalPosition值
	
	/// <summary>
	/// Reset to 0 as soon as playerCar leaves inTopSpeedState, while totalHighSpeedTime keeps
	/// growing for the score.
	/// </summary>
	public float currentHighSpeedTime;	//大连击的当前统计时间
	
	public float totalHighSpeedTime;	//大连击总的统计时间
	/// <summary>
	/// Grows only in the two free modes while playerCar.fullHpState is true. Init does not reset
	/// it.
	/// </summary>
	public float totalFullHpTime;		//小车满血状态的统计时间
	
	/*****大连击统计信息部分结束*****/
	
	/*****反向车道驾驶统计信息*****/
	//反向车道驾驶时间统计标签的属性化对象
	public PropertyAccessor opposingLanePropertyAccessor;
	
	public tk2dTextMesh opposingLaneTime;	//反向车道驾驶时间统计标签
	
	public float opposingLaneShowXlocalPosition;	//反向车道驾驶时间统计面板显示在屏幕上时相对父对象的XLocalPosition
	
	//反向车道驾驶时间统计标签中数字后的"s"标签mesh的file对象
	public MeshFilter opposingLaneTimeTextMeshFilter;
	
	//反向车道驾驶时间统计标签中数字后的"s"标签的属性化对象
	public PropertyAccessor opposingLaneTimeSecond;
	
	/// <summary>
	/// Updated only on Bidirection roads, and reset when the car leaves the opposing lane.
	/// </summary>
	public float currentOpposingLaneTime;	//反向车道驾驶的当前统计时间，用于大连击的计算
	
	/// <summary>
	/// Feeds opposingLaneScore. It keeps growing across separate stints in the opposing lane.
	/// </summary>
	public float totalOpposingLaneTime;	//反向车道驾驶总的统计时间
	
	/*****反向车道驾驶统计信息部分结束*****/
	
	/*****近距离超车次数统计信息*****/
	public GameObject closeOvertakesScorePrefab;	//近距离超车获取分数对应的mono的对象prefab
	
	/// <summary>
	/// UI X of the previous close overtake. A chained overtake places its bonus label midway
	/// between the two: a previous 1 and a new 3 give a label at 2.
	/// </summary>
	public float preCloseOvertakesPosition;	//上一近距离超车发生的XLocalPosition值
	
	//近距离超车统计信息的属性化对象
	public PropertyAccessor closeOverTakePropertyAccessor;
	
	public tk2dTextMesh closeOvertakesCount;	//显示近距离超车次数的统计标签
	
	public float closeOvertakeShowXlocalPosition;	//近距离超车统计信息显示在屏幕上时相对父对象的XLocalPosition
	
	/// <summary>
	/// Length of the current chain. Update zeroes it when overtakesleftTime runs out, and the count
	/// panel slides in only when it exceeds 1.
	/// </summary>
	public int currentCloseOvertakesCount;	//小车当前的近距离超车次数
	
	public int totalCloseOvertakesCount;	//小车总的近距离超车次数统计
	
	/// <summary>
	/// Grows only for an overtake made in the opposing lane that does not continue a chain.
	/// </summary>
	public int opposingLaneCloseOvertakesCount;	//反向车道驾驶近距离超车次数
	
	/// <summary>
	/// Update adds scaled time on each frame whose state is Runing. Init does not reset it.
	/// </summary>
	public float totalDrivingTime;	//单次总的游戏时间
	
	/*****近距离超车次数统计信息部分结束*****/
	/***玩家大连击超车统计信息部分***/
	public bool FoldFlag_EndFlag_StatisticsInfo;
	
	public bool FoldFlag_EndFlag_Info;
	
	public bool FoldFlag_BeginFlag_GetReady;
	/***玩家即将比赛部分***/
	//交通信号灯的两种状态
	public int redLightSpriteId;	
	/// <summary>
	/// InitTrafficeLight sets every light to redLightSpriteId. NextTrafficLightState switches them
	/// all to greenLightSpriteId together once every light is lit.
	/// </summary>
	public int greenLightSpriteId;
	
	/// <summary>
	/// InitTrafficeLight scales this to one, and the last step of the sequence scales it to zero.
	/// </summary>
	public Transform trafficeLightParent;	//交通信号灯的父对象
	
	public tk2dSprite[] trafficeLights; //实际的交通信号灯
	
	/// <summary>
	/// Index of the most recently lit light. It runs past the array length by one step to trigger
	/// the final hide-and-resume.
	/// </summary>
	public int currentLightIndex;	//当前交通信号灯的索引
	
	/// <summary>
	/// Seconds between sequence steps. Time is counted in unscaled seconds, capped at 0.02 s per
	/// frame.
	/// </summary>
	public float lightIntervalTime = 1.0f;	//交通信号灯的变换时间
	/// <summary>
	/// Added once to the first interval. With the defaults, the second light comes on after 1.25 s,
	/// measured at 50 fps or higher.
	/// </summary>
	public float lightIntervalInitDelayTime = 0.25f;	//交通信号灯开始时延时时间
	
	public float lightIntervalTimeLeft = 1.0f;	//交通信号灯间隔的剩余时间
	
	public bool FoldFlag_EndFlag_GetReady;
	/***玩家即将比赛部分***/
	
	void Start () {
	}
	
	/// <summary>
	/// Sets up the HUD for one race. Each call adds the handlers to the button events again and
	/// shifts panels by relative offsets again, so repeated calls stack both effects.
	/// </summary>
	public void Init()
	{
		//加载近距离超车分数prefab对象
		closeOvertakesScorePrefab = Resources.Load("Prefabs/UI/CloseOvertakesScore") as GameObject;
		
		dataConfigure = gameControlCenter.dataConfigure;
		//按钮类命令的初始化
		for(int i = 0;i < turnLeftButtons.Count;i++)
		{
			turnLeftButtons[i].OnDownUIItem += OnControlButtonDown;
			turnLeftButtons[i].OnUpUIItem += OnControlButtonUp;
			// Calling the up handler directly puts each button's sprites at ButtonUpSpriteAlpha
			// and leaves controlVector at zero. It also writes the ButtonDownControl flags, so
			// those references must already be assigned.
			OnControlButtonUp(turnLeftButtons[i]);
		}
		
		for(int i = 0;i < turnRightButtons.Count;i++)
		{
			turnRightButtons[i].OnDownUIItem += OnControlButtonDown;
			turnRightButtons[i].OnUpUIItem += OnControlButtonUp;
			OnControlButtonUp(turnRightButtons[i]);
		}
		
		for(int i = 0;i < brakeButtons.Count;i++)
		{
			brakeButtons[i].OnDownUIItem += OnControlButtonDown;
			brakeButtons[i].OnUpUIItem += OnControlButtonUp;
			OnControlButtonUp(brakeButtons[i]);
		}
		
		for(int i = 0;i < accelerationButtons.Count;i++)
		{
			accelerationButtons[i].OnDownUIItem += OnControlButtonDown;
			accelerationButtons[i].OnUpUIItem += OnControlButtonUp;
			OnControlButtonUp(accelerationButtons[i]);
		}
		
		changeCameraViewButton.OnClickUIItem += OnButtonClick;
		pauseButton.OnClickUIItem += OnButtonClick;
		carLampButton.OnClickUIItem += OnButtonClick;
		
		
		// The horn uses down and up events rather than click. Init does not call the up handler
		// for it, so its sprite keeps its authored alpha until the first press.
		hornButton.OnDownUIItem += OnControlButtonDown;
		hornButton.OnUpUIItem += OnControlButtonUp;
		
		playerCar = gameControlCenter.playerCar;
		
		//根据不同的时间类型进行灯光的初始化
		if(dataConfigure.currentTimeType == TimeType.Day)
		{
			// Day starts with the lamps off at state 0. Any other time type starts at state 1, and
			// NextRacerLampState keeps night from returning to 0.
			currentLampState = 0;
		}
		else
		{
			currentLampState = 1;
		}
		
		// Also pushes the state to playerCar, so playerCar must be assigned just above.
		SetRacerLampState(currentLampState);
		//初始化各种信息计数
		currentHighSpeedTime = 0;
		// Init resets the current and total counters for high speed, opposing lane and close
		// overtakes. It does not reset the score parts or totalDrivingTime.
		totalHighSpeedTime = 0;
		
		currentOpposingLaneTime = 0;
		totalOpposingLaneTime = 0;
		
		currentCloseOvertakesCount = 0;
		totalCloseOvertakesCount = 0;
		
		//重新定义近距离统计信息实时显示的位置
		closeOvertakeShowXlocalPosition = closeOverTakePropertyAccessor.XLocalPosition;
		// The authored X becomes the show position and the panel starts hidden to the left.
		// Update's MoveTowards slides it between the two positions.
		closeOverTakePropertyAccessor.XLocalPosition = closeOvertakeShowXlocalPosition - hideXPositionOffset;
		
		//重新定义反向车道统计信息实时显示的位置
		opposingLaneShowXlocalPosition = opposingLanePropertyAccessor.XLocalPosition;
		// The opposing-lane panel hides to the left in the same way.
		opposingLanePropertyAccessor.XLocalPosition = opposingLaneShowXlocalPosition - hideXPositionOffset;

		//重新定义大连击统计信息实时显示的位置
		highSpeedShowXlocalPosition = highSpeedPropertyAccessor.XLocalPosition;
		// The high-speed panel hides to the right instead, and Update uses the same + sign when
		// hiding it.
		highSpeedPropertyAccessor.XLocalPosition = highSpeedShowXlocalPosition + hideXPositionOffset;

		/*****初始化挑战赛通知相关的localscale值******/
		challengeDefeatedCountdownNotification.MyTransform.localScale = Vector3.zero;
		// Both challenge notification labels start at zero scale. DefeateChallenger and
		// BeginShowChallengeDefeatedNotification tween them up to one.
		challengeDefeatedCountdownTimeLeft.MyTransform.localScale = Vector3.zero;
		/*****初始化挑战赛通知相关的localscale值结束******/

		if(dataConfigure.currentGameMode == GameMode.Casual)
		{
			
			//初始化交通密度列表
			casualTrafficDensity.npcFactory = gameControlCenter.npcFactory;
			casualTrafficDensity.dataConfigure = gameControlCenter.dataConfigure;
			// Both references are assigned first, so they are in place when its Init runs.
			casualTrafficDensity.Init();
			
			casualTrafficDensity.gameObject.SetActive(true);	//Casual模式下显示交通密度列表
			challengeNpcArrowControl.gameObject.SetActive(false);	//Casual模式下隐藏
			
			/*****各种信息面板不同显示模式下的差异化初始化部分*****/
			//挑战赛剩余时间面板左移
			challengeTimeInfoTransform.XLocalPosition = infoHideXLocalPosition;
			
			//挑战赛index和total右移
			challengeIndexPropertyAccessor.XLocalPosition -= hideXPositionOffset;
			
			//定时赛右移
			timeTrialInfoTransform.XLocalPosition -= hideXPositionOffset;
			
			//限时赛剩余时间右移,剩余距离左移
			timeAttackTImeUseInfoTransform.XLocalPosition += hideXPositionOffset;
			// These are relative shifts, so each panel ends at its authored X plus or minus
			// hideXPositionOffset. Panels set with = go to the fixed infoHideXLocalPosition
			// instead.
			timeAttackDistanceLeftInfoTransform.XLocalPosition -= hideXPositionOffset;
			
			//小车状态面板左移
			carFrameInfoTransform.XLocalPosition = infoHideXLocalPosition;
			
			
			//Casual模式下距离面板右移
			distancePropertyAccessor.XLocalPosition += hideXPositionOffset;
			
			//距离显示右移
			scorePropertyAccessor.XLocalPosition -= hideXPositionOffset;
			
			/*****各种信息面板不同显示模式下的差异化初始化部分结束*****/
		}
		//两种常规自由模式的初始化
		else if(dataConfigure.currentGameMode == GameMode.OneWayFourLane ||
				dataConfigure.currentGameMode == GameMode.TwoWayFourLane)
		{
			//无交通密度列表

			casualTrafficDensity.gameObject.SetActive(false);	//SingleRoud和Freeway模式下隐藏交通密度列表
			// The challenge arrow is deactivated in every mode except Challenge, where its Init is
			// called instead.
			challengeNpcArrowControl.gameObject.SetActive(false);	//SingleRoud和Freeway模式下隐藏
			
			/*****各种信息面板不同显示模式下的差异化初始化部分*****/
			//挑战赛剩余时间面板左移
			challengeTimeInfoTransform.XLocalPosition = infoHideXLocalPosition;
			
			//挑战赛index和total右移
			challengeIndexPropertyAccessor.XLocalPosition -= hideXPositionOffset;
			
			//定时赛左移
			timeTrialInfoTransform.XLocalPosition = infoHideXLocalPosition;
			
			//限时赛剩余时间右移
			timeAttackTImeUseInfoTransform.XLocalPosition += hideXPositionOffset;
			
			//限时赛剩余距离左移
			timeAttackDistanceLeftInfoTransform.XLocalPosition -= hideXPositionOffset;
			
			//小车状态初始值
			carFrameMaskPosition = carFrameMask.localPosition;
			// Only the free modes move carFrameMask. The bar's authored X becomes the full-health
			// end and 0 the empty end, so Update targets health × authoredX. For example, an
			// authored X of 2 at 40% health targets 0.8.
			carFrameMaskPositionLimit.y = carFrameMaskPosition.x;
			carFrameMaskPositionLimit.x = 0f;
			/*****各种信息面板不同显示模式下的差异化初始化部分结束*****/
		}
		//Challenge模式的初始化
		else if(dataConfigure.currentGameMode == GameMode.Challenge)
		{
			
			casualTrafficDensity.gameObject.SetActive(false);	//交通密度列表
			challengeNpcArrowControl.Init();	//Challenge模式开始后显示一个NPC对手的箭头，表明要追的目标
			

			/*****各种信息面板不同显示模式下的差异化初始化部分*****/
			//定时赛左移
			timeTrialInfoTransform.XLocalPosition = infoHideXLocalPosition;
			
			//限时赛剩余时间右移
			timeAttackTImeUseInfoTransform.XLocalPosition += hideXPositionOffset;
			
			//限时赛剩余距离左移
			timeAttackDistanceLeftInfoTransform.XLocalPosition -= hideXPositionOffset;
			
			//小车状态面板左移
			carFrameInfoTransform.XLocalPosition = infoHideXLocalPosition;
			
			//挑战赛倒计时label为空
			challengeTimeLeftTextMesh.text = string.Empty;
			/*****各种信息面板不同显示模式下的差异化初始化部分结束*****/
		}
		//定时的初始化
		else if(dataConfigure.currentGameMode == GameMode.TimeTrial)
		{
			// TimeTrial hides the same panels as Casual except the time-trial one, and it puts the
			// health panel at the fixed hidden X.
			casualTrafficDensity.gameObject.SetActive(false);	//无交通密度列表
			challengeNpcArrowControl.gameObject.SetActive(false);	//无对手箭头
			
			/*****各种信息面板不同显示模式下的差异化初始化部分*****/
			//挑战赛剩余时间面板信息左移
			challengeTimeInfoTransform.XLocalPosition = infoHideXLocalPosition;
			
			//挑战赛index和total右移
			challengeIndexPropertyAccessor.XLocalPosition -= hideXPositionOffset;
			
			//限时赛剩余时间右移
			timeAttackTImeUseInfoTransform.XLocalPosition += hideXPositionOffset;
			
			//限时赛剩余距离左移
			timeAttackDistanceLeftInfoTransform.XLocalPosition -= hideXPositionOffset;
			
			//小车状态面板左移
			carFrameInfoTransform.XLocalPosition = infoHideXLocalPosition;
			
			//定时赛剩余时间
			timeTrialTimeLeft = ConstDataConfigure.TimeTrialTime;
			/*****各种信息面板不同显示模式下的差异化初始化部分结束*****/
		}
		else if(dataConfigure.currentGameMode == GameMode.TimeAttack)
		{
			// TimeAttack is the only mode that leaves both time-attack panels in place. It moves
			// the distance panel aside instead.
			casualTrafficDensity.gameObject.SetActive(false);	//无交通密度列表
			challengeNpcArrowControl.gameObject.SetActive(false);	//无对手箭头
		
			/*****各种信息面板不同显示模式下的差异化初始化部分*****/
			//挑战赛剩余时间面板信息左移
			challengeTimeInfoTransform.XLocalPosition = infoHideXLocalPosition;
			
			//挑战赛index和total右移
			challengeIndexPropertyAccessor.XLocalPosition -= hideXPositionOffset;
			
			//定时赛左移
			timeTrialInfoTransform.XLocalPosition = infoHideXLocalPosition;
			
			//限时赛距离面板目标右移
			distancePropertyAccessor.XLocalPosition += hideXPositionOffset;
			
			//小车状态面板左移
			carFrameInfoTransform.XLocalPosition = infoHideXLocalPosition;
			
			// Elapsed time for the TimeAttack run starts at zero here.
			timeAttackTimeUsed = 0f;
			/*****各种信息面板不同显示模式下的差异化初始化部分结束*****/
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		//处于准备阶段时进行灯光的切换倒计时
		if(gameControlCenter.currentGameState == GameState.Ready)
		{
			//如果处于暂停状态的话
			if(Time.timeScale < 0.01f && dataConfigure.currentLoading == null)
			{
				// During Ready the lights advance in unscaled time capped at 0.02 s per frame, so
				// one long frame cannot skip a light. They advance when time is stopped and
				// nothing is loading, or when timeScale is above 0.5. A timeScale between 0.01 and
				// 0.5 freezes the sequence.
				lightIntervalTimeLeft -= Mathf.Min(Time.unscaledDeltaTime,0.02f);
			}
			//如果处于慢速比赛状态的话
			else if(Time.timeScale > 0.5f)
			{
				lightIntervalTimeLeft -= Mathf.Min(Time.unscaledDeltaTime,0.02f);
			}
			if(lightIntervalTimeLeft < 0f)
			{
				// The interval is reset before stepping, so each later light waits a full
				// lightIntervalTime. The first wait also included lightIntervalInitDelayTime.
				lightIntervalTimeLeft = lightIntervalTime;
				NextTrafficLightState();
			}
		}
		
		//游戏结束后让挑战赛的预警声音停止
		if(gameControlCenter.currentGameState != GameState.Runing)
		{
			// Runs on every non-Runing frame, Ready and Over included, so the warning cannot keep
			// playing after the race.
			challengeDefeatedLeftTimeWarningSound.Stop();
		}
		else
		{
			//总的游戏时间
			totalDrivingTime += Time.deltaTime;
		}
		
		//喇叭的间隔时间减少
		if(hornIntervalLeftTime>= 0)
		{
			// Decrements only while non-negative, so the counter parks just below zero until
			// LoopHorn resets it.
			hornIntervalLeftTime -= Time.deltaTime;
		}
		//PC平台键盘控制
		if(ConstDataConfigure.PcPlatform)
		{
			// On PC, steering comes straight from the Horizontal axis every frame and overwrites
			// what the steering handlers set. The W/S/A/D and arrow keys still go through the
			// handlers as the first button of each list, so sprite feedback and pedal fallback
			// match touch input.
			controlVector.x = Input.GetAxis("Horizontal");
			
			if (Input.GetKeyDown(KeyCode.W)|| Input.GetKeyDown(KeyCode.UpArrow))
			{
				// Indexing the first element requires each of the four button lists to be
				// non-empty on PC.
				OnControlButtonDown(accelerationButtons[0]);
			}
			if (Input.GetKeyUp(KeyCode.W)|| Input.GetKeyUp(KeyCode.UpArrow))
			{
				OnControlButtonUp(accelerationButtons[0]);
			}
			if (Input.GetKeyDown(KeyCode.S)|| Input.GetKeyDown(KeyCode.DownArrow))
			{
				OnControlButtonDown(brakeButtons[0]);
			}
			if (Input.GetKeyUp(KeyCode.S)|| Input.GetKeyUp(KeyCode.DownArrow))
			{
				OnControlButtonUp(brakeButtons[0]);
			}
			
			if (Input.GetKeyDown(KeyCode.A)|| Input.GetKeyDown(KeyCode.LeftArrow))
			{
				OnControlButtonDown(turnLeftButtons[0]);
			}
			if (Input.GetKeyUp(KeyCode.A)|| Input.GetKeyUp(KeyCode.LeftArrow))
			{
				OnControlButtonUp(turnLeftButtons[0]);
			}
			if (Input.GetKeyDown(KeyCode.D)|| Input.GetKeyDown(KeyCode.RightArrow))
			{
				OnControlButtonDown(turnRightButtons[0]);
			}
			if (Input.GetKeyUp(KeyCode.D)|| Input.GetKeyUp(KeyCode.RightArrow))
			{
				OnControlButtonUp(turnRightButtons[0]);
			}
		}
		//GravityButtons模式
		else if(ConstDataConfigure.currentControlType == ControlType.ButtonsAndGravity)
		{
			controlVector.x = Input.acceleration.x;
			// In the tilt layout the raw accelerometer x goes through GravityControlScale and is
			// clamped to [-1, 1]. It overwrites x every frame, as the keyboard axis does on PC.
			controlVector.x = ConstDataConfigure.GravityControlScale(controlVector.x);
			controlVector.x = Mathf.Clamp(controlVector.x, -1f, 1f);
		}
		
		//自动加速模式
		if(ConstDataConfigure.currentControlType == ControlType.AutoAcceleration)
		{
			// AutoAcceleration holds the accelerator every frame, but y is forced to 1 only while
			// the brake is up. Braking therefore wins while pressed, and releasing the brake
			// returns y to 1 through OnControlButtonUp.
			accelerationDown = true;
			accelerationDownControl.buttonDownFlag = accelerationDown;
			
			if(!brakeDown)
			{
				controlVector.y = 1f;
			}
		}
			
		
		//对bp比赛初始化阶段、比赛阶段和比赛结束阶段的处理不同
		if(gameControlCenter.currentGameState == GameState.Runing)
		{
			// Controls reach the car only while Runing. During Ready this class sends the car
			// nothing.
			playerCar.ctrlDir = controlVector.x;
			playerCar.accelerationDir = controlVector.y;
		}
		else if(gameControlCenter.currentGameState == GameState.Over)
		{
			//游戏结束时，玩家信息对应的驾驶方向归零，加速方向设为减速
			playerCar.ctrlDir = 0;	
			// Once the game is over, steering is centred and a fixed throttle of -0.5 slows the
			// car, whatever buttons are held.
			playerCar.accelerationDir = -0.5f;
			
		}

		/*****刷新速度和距离的剩余时间*****/
		freshInfo = false;
		// Only frames where the countdown drops below zero set freshInfo. With 0.1 s at 60 fps,
		// about every sixth frame refreshes text.
		freshInfoLeftTime -= Time.deltaTime;
		if(freshInfoLeftTime < 0)
		{
			freshInfoLeftTime = freshInfoInterval;
			freshInfo = true;
		}	
		/*****刷新速度和距离的剩余时间结束*****/
		
		/*****差异化处理部分*****/
		if(dataConfigure.currentGameMode != GameMode.Casual)
		{
			//根据驾驶距离对应的分数比例计算驾驶距离对应的得分
			distanceScore = playerCar.ZPosition * distanceScoreMetterRatio;
			
			//根据大连击时间对应的分数比例计算大连击时间对应的分数
			hightSpeedScore = totalHighSpeedTime * hightSpeedScoreSceondRatio;
			
			//根据反向车道驾驶时间对应的分数比例计算反向车道驾驶时间对应的分数
			opposingLaneScore = totalOpposingLaneTime * opposingLaneScoreSceondRatio;
			
			//计算得分总和
			totalScore = distanceScore + hightSpeedScore + opposingLaneScore+ challengeAwardTotalScore + overTakeScore;
			
			
			// The score parts are recomputed every frame from running totals, but the text changes
			// only on refresh frames. For example, 150 distance + 250 high speed + 60 opposing +
			// 500 challenge + 40 overtakes shows 1000. Casual skips all of this.
			if(freshInfo)
			{
				//显示在屏幕上的得分和驾驶的直线距离
				scoreTextMesh.text = ((int)totalScore).ToString();
				// Distance uses the raw ZPosition converted by Meter2KiloMeter, not a score ratio.
				distanceTextMesh.text = (playerCar.ZPosition*ConstDataConfigure.Meter2KiloMeter).ToString("F2");
			}
			
			//两种自由模式的处理
			if(dataConfigure.currentGameMode == GameMode.OneWayFourLane ||
				dataConfigure.currentGameMode == GameMode.TwoWayFourLane)
			{
				//车辆生命状态的处理
				carFrameMaskPosition = carFrameMask.localPosition;
				// Target X = health × (limit.y − limit.x) + limit.x. MoveTowards then approaches
				// it using unscaled time.
				carFrameMaskPosition.x = playerCar.GetHealthPercent()* (carFrameMaskPositionLimit.y - carFrameMaskPositionLimit.x)
						+ carFrameMaskPositionLimit.x;
				carFrameMask.localPosition = Vector3.MoveTowards(carFrameMask.localPosition,carFrameMaskPosition,carFrameMoveSpeed* Time.unscaledDeltaTime);
				if(playerCar.fullHpState)
				{
					// Full-health time uses scaled time, unlike the bar animation above.
					totalFullHpTime += Time.deltaTime;
				}
			}
			//挑战赛数据相关
			else if(dataConfigure.currentGameMode == GameMode.Challenge)
			{
				//从NPC工程获得挑战赛模式下的剩余时间
				challengeTimeLeft = gameControlCenter.npcFactory.challengeLeftTime;
				
				//显示挑战对手index和总的挑战比赛场次
				if(freshInfo)
				{
					// Refresh frames rebuild the countdown as the prefix, a newline and the
					// formatted remaining time.
					challengeTimeLeftTextMesh.text = challengeTimeLeftPrependStr + "\n" +
						ConstDataConfigure.GetDayTypeString(challengeTimeLeft,0,false);	//milisecond part 最多有2位;
					challengeIndexTextMesh.text = gameControlCenter.npcFactory.currentChallengeNpcIndex.ToString();
				
					//根据挑战index的字符串长度重新调整右下方用于显示挑战对手总数的字符串的属性化X轴上的值
					challengeTotalCountPropertyAccessor.XLocalPosition = 
						challengeIndesMeshFilter.sharedMesh.bounds.size.x ;
					
				}
				
				
				// The game ends only when the time is below zero and
				// npcFactory.countChallengeLeftTime is also true.
				if(challengeTimeLeft < 0 && gameControlCenter.npcFactory.countChallengeLeftTime)
				{
					challengeTimeLeft = 0;
					
					//游戏结束
					gameControlCenter.GameOver(false);
				}
				
				//成功挑战下一场游戏的倒计时时间的剩余时间变化时对字体的颜色处理
				if(challengeDefeatedLeftTimeTweenLeftTime > 0f)
				{
					//高亮状态
					if(challengeDefeatedLeftTimeTweenHighLightFlag)
					{
						// Defeat pulse, active while its time is positive.
						// BegineShowChallengeDefeatedLeftTimeAward starts it and
						// BeginShowChallengeDefeatedNotification stops it by setting the time to
						// -1.
						challengeTimeLeftTextMesh.color = challengeDefeatedLeftTimeTweenLeftTime / challengeDefeatedLeftTimeTweenHighLightInterval * 
											(challengeDefeatedLeftTimeTweenHighLightColor - challengeDefeatedLeftTimeTweenNormalColor) + challengeDefeatedLeftTimeTweenNormalColor;
					}
					//正常状态
					else
					{
						challengeTimeLeftTextMesh.color = challengeDefeatedLeftTimeTweenLeftTime / challengeDefeatedLeftTimeTweenNormaltInterval * 
											(challengeDefeatedLeftTimeTweenNormalColor - challengeDefeatedLeftTimeTweenHighLightColor) + challengeDefeatedLeftTimeTweenHighLightColor;
					}
					challengeDefeatedLeftTimeTweenLeftTime -= Time.deltaTime;
					if(challengeDefeatedLeftTimeTweenLeftTime <= 0f)
					{
						//高亮状态为真
						if(challengeDefeatedLeftTimeTweenHighLightFlag)
						{
							challengeDefeatedLeftTimeTweenLeftTime = challengeDefeatedLeftTimeTweenNormaltInterval;
						}
						//高亮状态为假
						else
						{
							challengeDefeatedLeftTimeTweenLeftTime = challengeDefeatedLeftTimeTweenHighLightInterval;
						}
						// Phases alternate: a highlight phase is followed by one of
						// normal-interval length, and the reverse. Each phase starts from the
						// colour where the previous one ended.
						challengeDefeatedLeftTimeTweenHighLightFlag = !challengeDefeatedLeftTimeTweenHighLightFlag;
					}
				}
				
				//成功挑战下一场游戏的倒计时时间警示变化
				if(challengeTimeLeft < challengeDefeatedLeftTimeMinWarningLeftTime && gameControlCenter.npcFactory.currentChallenger!= null)
				{
					// The warning pulse uses the same lerp scheme but its own timer and flag. It
					// writes the colour after the defeat pulse, so it takes over when both are
					// active.
					if(challengeDefeatedLeftTimeWarningHighLightFlag)
					{
						challengeTimeLeftTextMesh.color = challengeDefeatedLeftTimeWarningLeftTime / challengeDefeatedLeftTimeWarningHighLightInterval * 
											(challengeDefeatedLeftTimeWarningHightLightColor -challengeDefeatedLeftTimeNormalColor) + challengeDefeatedLeftTimeNormalColor;
					}
					else
					{
						challengeTimeLeftTextMesh.color = challengeDefeatedLeftTimeWarningLeftTime / challengeDefeatedLeftTimeWarningNormaltInterval * 
											(challengeDefeatedLeftTimeNormalColor - challengeDefeatedLeftTimeWarningHightLightColor) + challengeDefeatedLeftTimeWarningHightLightColor;
					}
					challengeDefeatedLeftTimeWarningLeftTime -= Time.deltaTime;
					if(challengeDefeatedLeftTimeWarningLeftTime <= 0f)
					{
						if(challengeDefeatedLeftTimeWarningHighLightFlag)
						{
							challengeDefeatedLeftTimeWarningLeftTime = challengeDefeatedLeftTimeWarningNormaltInterval;
						}
						else
						{
							challengeDefeatedLeftTimeWarningLeftTime = challengeDefeatedLeftTimeWarningHighLightInterval;
						}
						challengeDefeatedLeftTimeWarningHighLightFlag = !challengeDefeatedLeftTimeWarningHighLightFlag;
					}
					
					// Play is called only when the clip is not already playing, so it is not
					// restarted every frame.
					if(!challengeDefeatedLeftTimeWarningSound.isPlaying && gameControlCenter.currentGameState == GameState.Runing)
					{
						challengeDefeatedLeftTimeWarningSound.Play();
					}
				}
				else
				{
					if(challengeDefeatedLeftTimeWarningSound.isPlaying)
					{
						challengeDefeatedLeftTimeWarningSound.Stop();
					}
				}
			}
			
			//定时赛模式数据相关
			else if(dataConfigure.currentGameMode == GameMode.TimeTrial)
			{
				// Counts down in scaled time. Below zero it is clamped to 0 and GameOver(false) is
				// called.
				timeTrialTimeLeft -= Time.deltaTime;
				if(timeTrialTimeLeft < 0)
				{
					timeTrialTimeLeft = 0;
					
					//游戏结束
					gameControlCenter.GameOver(false);
				}
				
				if(freshInfo)
				{
					// Formatted with the same helper and arguments as the challenge countdown.
					timeTrialTimeLeftTextMesh.text = ConstDataConfigure.GetDayTypeString(timeTrialTimeLeft,0,false);
				}
			}
			//限时赛数据相关
			else if(dataConfigure.currentGameMode == GameMode.TimeAttack)
			{
				// Counts up in scaled time with no limit. The race ends on distance, not on time.
				timeAttackTimeUsed += Time.deltaTime;
				if(freshInfo)
				{
					timeAttackTimeUsedTextMesh.text = ConstDataConfigure.GetDayTypeString(timeAttackTimeUsed,0,false);
					// Kilometres left = (target + half the car length − ZPosition) / 1000. A
					// target of 5000, a length of 4 and a ZPosition of 3000 give "2.00".
					timeAttackDistanceLeftTextMesh.text = ((
						ConstDataConfigure.TimeAttackTargetDistance +  playerCar.length * 0.5f- playerCar.ZPosition)
						/1000f).ToString("f2");
					
					//计算timeAttackDistanceLeftMeshfilter中的字符数所占去的mesh宽度
					timeAttackDistanceLeftUnitTransform.XLocalPosition = timeAttackDistanceLeftMeshfilter.sharedMesh.bounds.size.x;
				}
				
				// Checked every frame: the race ends once ZPosition + length/2 exceeds the target.
				// With a target of 5000 and a length of 4, that is any ZPosition above 4998.
				if(playerCar.ZPosition + playerCar.length / 2f > ConstDataConfigure.TimeAttackTargetDistance)
				{
					//游戏结束
					gameControlCenter.GameOver(false);
				}
			}
			/*******大连击信息的实时更新开始*******/
			//是否处在大连击状态
			if(playerCar.inTopSpeedState)
			{
				// Current time is the on-screen streak. Total time keeps growing and feeds
				// hightSpeedScore.
				currentHighSpeedTime += Time.deltaTime;
				totalHighSpeedTime += Time.deltaTime;
				
				if(freshInfo)
				{
					highSpeedTime.text = currentHighSpeedTime.ToString("f2");
				}
				// Slides toward the show X at infoTextMoveSpeed per second while at top speed.
				highSpeedPropertyAccessor.XLocalPosition = Mathf.MoveTowards(
					highSpeedPropertyAccessor.XLocalPosition,
					highSpeedShowXlocalPosition, infoTextMoveSpeed * Time.deltaTime);
			}
			else
			{
				currentHighSpeedTime = 0f;
				
				// Cleared every frame, not only on refresh frames.
				highSpeedTime.text = string.Empty;
				
				highSpeedPropertyAccessor.XLocalPosition = Mathf.MoveTowards(
					highSpeedPropertyAccessor.XLocalPosition,
					highSpeedShowXlocalPosition + hideXPositionOffset,
					infoTextMoveSpeed * Time.deltaTime);
			}
			/*******大连击信息的实时更新结束*******/
			
			/*******反向车道驾驶信息的实时更新开始*******/
			if(dataConfigure.currentRoadType == RoadType.Bidirection)
			{
				//是否处在反向车道驾驶状态
				if(playerCar.inOpposingLaneState)
				{
					// Both the streak and the total grow only while the car is in the opposing
					// lane on a Bidirection road.
					currentOpposingLaneTime += Time.deltaTime;
					totalOpposingLaneTime += Time.deltaTime;
					
					//实时刷新时间值
					if(freshInfo)
					{
						opposingLaneTime.text = currentOpposingLaneTime.ToString("f2");
					}
					
					//信息在屏幕上的属性化位置
					opposingLanePropertyAccessor.XLocalPosition = Mathf.MoveTowards(
						opposingLanePropertyAccessor.XLocalPosition,
						opposingLaneShowXlocalPosition, infoTextMoveSpeed * Time.deltaTime);
					
					//调整后面的秒数符号的属性化位置
					opposingLaneTimeSecond.XLocalPosition =  opposingLaneTimeTextMeshFilter.sharedMesh.bounds.size.x;
				}
				else
				{
					// Only the streak resets. On other road types this block is skipped, and the
					// panel stays at the hidden X Init gave it.
					currentOpposingLaneTime = 0f;
					
					//信息面板隐藏在屏幕外
					opposingLanePropertyAccessor.XLocalPosition = Mathf.MoveTowards(
						opposingLanePropertyAccessor.XLocalPosition,
						opposingLaneShowXlocalPosition - hideXPositionOffset,
						infoTextMoveSpeed * Time.deltaTime);
				}
			}
			/*******反向车道驾驶信息的实时更新结束*******/
			
			/*******近距离超车信息的实时更新开始*******/
			//近距离超车统计信息的一定时间段的持续时间的递减
			if(overtakesleftTime > 0f)
			{
				// overtakesleftTime is the window for chaining close overtakes. ShowOvertakeScore
				// sets it to CloseOvertakesMaxIntervalTime on each overtake.
				overtakesleftTime -= Time.deltaTime;
				if(freshInfo)
				{
					//实时刷新近距离超车次数统计数值
					closeOvertakesCount.text = currentCloseOvertakesCount.ToString();
				}
				
				//根据超车次数选择是否改变超车信息面板的位置
				if(currentCloseOvertakesCount > 1)
				{
					//信息面板显示在屏幕上
					closeOverTakePropertyAccessor.XLocalPosition = Mathf.MoveTowards(
						closeOverTakePropertyAccessor.XLocalPosition,
						closeOvertakeShowXlocalPosition,
						infoTextMoveSpeed * Time.deltaTime);
				}
				//超车次数为1时，信息面板隐藏在屏幕外
				else
				{
					//信息面板隐藏在屏幕外
					closeOverTakePropertyAccessor.XLocalPosition = Mathf.MoveTowards(
						closeOverTakePropertyAccessor.XLocalPosition,
						closeOvertakeShowXlocalPosition - hideXPositionOffset,
						infoTextMoveSpeed * Time.deltaTime);
				}
			}
			else
			{
				// Once the window expires the timer is parked at -1 and the chain count cleared,
				// so the next overtake starts a new chain at 1.
				overtakesleftTime = -1;
				currentCloseOvertakesCount = 0;
				
				//信息面板隐藏在屏幕外
				if(freshInfo)
				{
					// Clears the count text only on refresh frames, while the panel slides out
					// every frame.
					closeOvertakesCount.text = string.Empty;
				}
				
				closeOverTakePropertyAccessor.XLocalPosition = Mathf.MoveTowards(
						closeOverTakePropertyAccessor.XLocalPosition,
						closeOvertakeShowXlocalPosition - hideXPositionOffset,
						infoTextMoveSpeed * Time.deltaTime);
				
				
			}
			/*******近距离超车信息的实时更新结束*******/
		}
		
		/*****差异化处理部分结束*****/
		
		//显示在屏幕上的速度
		if(freshInfo)
		{
			// Speed text and bar update on refresh frames in every mode, Casual included.
			speedTextMesh.text = Mathf.FloorToInt(playerCar.currentHourSpeed).ToString();
				
			//速度遮罩的位置
			speedMaskPosition = speedMask.localPosition;
			// For example, limits of (-2, 0) at 75% speed give X = 0.75 × 2 − 2 = −0.5.
			speedMaskPosition.x = playerCar.SpeedPercent * (speedMaskPositionLimit.y - speedMaskPositionLimit.x) + speedMaskPositionLimit.x;
			speedMask.localPosition = speedMaskPosition;
		}
	}
	
	/// <summary>
	/// Scales both roots to zero. It does nothing if the HUD is already hidden.
	/// </summary>
	public void Hide()
	{
		if(inShowing)
		{
			inShowing = false;	
			ToggleControlButtons(false);
			ToggleRacerInfo(false);
		}
	}
	/// <summary>
	/// Scales both roots back to one. It returns early if the HUD is already showing.
	/// </summary>
	public void Show()
	{
		if(inShowing)
		{
			return;
		}
		
		ToggleControlButtons(true);
		ToggleRacerInfo(true);
		
		inShowing = true;
	}
	
	/// <summary>
	/// Handles press events from every steering, pedal and horn button, plus key presses Update
	/// routes here. The last press wins: pressing brake while accelerating sets y to -1, and
	/// pressing right while left is held sets x to 1.
	/// </summary>
	public void OnControlButtonDown(tk2dUIItem evt)
	{
		if(turnLeftButtons.Contains(evt))
		{
			controlVector.x = -1;
			
			//按钮的贴图根据按下和抬起状态取不同的alpha值
			SetSpriteListAlpha(ref turnLeftSprites,ref turnleftSpriteColor,ButtonDownSpriteAlpha);
		}
		else if(turnRightButtons.Contains(evt))
		{
			controlVector.x = 1;
			
			//按钮的贴图根据按下和抬起状态取不同的alpha值
			SetSpriteListAlpha(ref turnRightSprites,ref turnRightSpriteColor, ButtonDownSpriteAlpha);
		}
		else if(accelerationButtons.Contains(evt))
		{
			accelerationDown = true;
			accelerationDownControl.buttonDownFlag = accelerationDown;
			
			// The pedal flag is mirrored into its ButtonDownControl before y is set.
			controlVector.y = 1;
			
			//按钮的贴图根据按下和抬起状态取不同的alpha值
			SetSpriteListAlpha(ref accelerationSprites, ref accelerationSpriteColor,ButtonDownSpriteAlpha);
		}
		else if(brakeButtons.Contains(evt))
		{
			brakeDown = true;
			brakeDownControl.buttonDownFlag = brakeDown;
			
			controlVector.y = -1;
			
			//按钮的贴图根据按下和抬起状态取不同的alpha值
			SetSpriteListAlpha(ref brakeButtonSprites,ref brakeButtonSpriteColor,ButtonDownSpriteAlpha);
		}
		else if(evt == hornButton)
		{
			// LoopHorn runs only here, on press. Holding the button sounds the horn once, subject
			// to hornMinInterval.
			SetSpritetAlpha(hornButtonSprite, ref hornButtonSpriteColor,ButtonDownSpriteAlpha);
			LoopHorn();
		}
			
	}
	
	/// <summary>
	/// Undoes a press only if controlVector still holds that button's value. For pedals it falls
	/// back to the other pedal if that one is held. Releasing left after right was pressed leaves x
	/// at 1.
	/// </summary>
	public void OnControlButtonUp(tk2dUIItem evt)
	{
		if(turnLeftButtons.Contains(evt))
		{
			// FloatEqule compares controlVector.x with -1, so releasing left cannot cancel a right
			// turn made later.
			if(ConstDataConfigure.FloatEqule(controlVector.x,-1f))
			{
				controlVector.x = 0;//只有在最后一只手释放时才回归原值
			}
			
			//按钮的贴图根据按下和抬起状态取不同的alpha值
			SetSpriteListAlpha(ref turnLeftSprites,ref turnleftSpriteColor,ButtonUpSpriteAlpha);
		}
		else if(turnRightButtons.Contains(evt))
		{
			if(ConstDataConfigure.FloatEqule(controlVector.x,1f))
			{
				controlVector.x = 0;//只有在最后一只手释放时才回归原值
			}
			
			//按钮的贴图根据按下和抬起状态取不同的alpha值
			SetSpriteListAlpha(ref turnRightSprites,ref turnRightSpriteColor,ButtonUpSpriteAlpha);
		}
		else if(accelerationButtons.Contains(evt))
		{
			accelerationDown = false;
			accelerationDownControl.buttonDownFlag = accelerationDown;
			
			// The brake still held takes over the throttle axis.
			if(brakeDown)
			{
				controlVector.y = -1;
			}
			else
			{
				controlVector.y = 0;//只有在最后一只手释放时才回归原值
			}
			
			//按钮的贴图根据按下和抬起状态取不同的alpha值
			SetSpriteListAlpha(ref accelerationSprites,ref accelerationSpriteColor,ButtonUpSpriteAlpha);
		}
		else if(brakeButtons.Contains(evt))
		{
			brakeDown = false;
			brakeDownControl.buttonDownFlag = brakeDown;
			
			// The accelerator still held takes over, which is also how AutoAcceleration resumes
			// after braking.
			if(accelerationDown)
			{
				controlVector.y = 1;
			}
			else
			{
				controlVector.y = 0;//只有在最后一只手释放时才回归原值
			}
			
			//按钮的贴图根据按下和抬起状态取不同的alpha值
			SetSpriteListAlpha(ref brakeButtonSprites,ref brakeButtonSpriteColor,ButtonUpSpriteAlpha);
			
		}
		else if(evt == hornButton)
		{
			// StopHorn is called for symmetry but does nothing.
			SetSpritetAlpha(hornButtonSprite, ref hornButtonSpriteColor,ButtonUpSpriteAlpha);
			
			//喇叭停止
			StopHorn();
		}
			
	}
	/// <summary>
	/// 用于设置一组sprite的alpha值
	/// </summary>
	public void SetSpriteListAlpha(ref List<tk2dSprite> spriteList,ref Color targetColor ,float alphaValue)
	{
		// Applies alphaValue to each sprite in turn. Afterwards targetColor holds the last
		// sprite's colour.
		for(int i = 0;i < spriteList.Count;i++)
		{
			SetSpritetAlpha(spriteList[i],ref targetColor,alphaValue);			
		}
		
	}
	
	/// <summary>
	/// 单个sprite的alpha值设置
	/// </summary>
	public void SetSpritetAlpha(tk2dSprite targetSprite,ref Color targetColor ,float alphaValue)
	{
		// Null sprites are skipped. Only alpha changes, because the RGB values are read back from
		// the sprite first.
		if(targetSprite != null)
		{
			targetColor = targetSprite.color;
			targetColor.a = alphaValue;
			targetSprite.color = targetColor;
		}
	}
	
	/// <summary>
	/// 设置四种车辆控制界面的显示
	/// </summary>
	public void SetControlType(ControlType controlTypeValue)
	{
		//隐藏所有的四种车辆控制界面
		for(int i = 0;i< controlButtonMenuTypes.Length;i++)
		{
			// Every layout is deactivated first, so only the one ShowControlType picks stays
			// active.
			controlButtonMenuTypes[i].SetActive(false);
		}
		
		//显示指定类型的车辆控制界面
		ShowControlType(controlTypeValue);
	}
	
	/// <summary>
	/// 显示四种车辆控制界面中的某一种
	/// </summary>
	public void ShowControlType(ControlType controlTypeValue)
	{
		// ControlType2Int maps the enum to an array index. An index outside controlButtonMenuTypes
		// throws.
		controlButtonMenuTypes[ConstDataConfigure.ControlType2Int(controlTypeValue)].SetActive(true);
	}
	
	/// <summary>
	/// 隐藏四种车辆控制界面中的某一种
	/// </summary>
	public void HideControlType(ControlType controlTypeValue)
	{
		// Deactivates only the given layout and leaves the others as they are.
		controlButtonMenuTypes[ConstDataConfigure.ControlType2Int(controlTypeValue)].SetActive(false);
	}
	
	/// <summary>
	/// 各种按钮的点击事件处理
	/// </summary>
	/// <param name="evt">Evt.</param>
	public void OnButtonClick(tk2dUIItem evt)
	{
		//切换视野方向
		if(evt == changeCameraViewButton)
		{
			// Button clicks go straight to gameControlCenter, except the lamp button, which is
			// handled locally.
			gameControlCenter.ChangeCameraView();
		}
		else if(evt == pauseButton)
		{
			gameControlCenter.PauseGame();
		}
		else if(evt == carLampButton)
		{
			// Cycles the lamp state; the night rule is applied inside NextRacerLampState.
			NextRacerLampState();
		}
	}
	
	/// <summary>
	/// 切换成下个状态的车辆灯光的显示
	/// </summary>
	public void NextRacerLampState()
	{
		// Wraps through the lampSprites indices: with 3 sprites, state 2 goes to 0. At night 0 is
		// replaced by 1, so night cycles 1, 2, 1, 2.
		currentLampState++;
		currentLampState %= lampSprites.Length;
		if(dataConfigure.currentTimeType == TimeType.Night)
		{
			if(currentLampState == 0)	//夜晚不允许关车灯
			{
				currentLampState = 1;	
			}
		}
		
		SetRacerLampState(currentLampState);
	}
	
	/// <summary>
	/// 设置车辆灯光为指定状态
	/// </summary>
	public void SetRacerLampState(int index)
	{
		//先把所有的灯设置为关闭状态
		for(int i = 0;i < lampSprites.Length;i++)
		{
			// Every lamp sprite is deactivated first so only the chosen one remains visible. The
			// index must be within lampSprites.
			lampSprites[i].gameObject.SetActive(false);
		}
		
		lampSprites[index].gameObject.SetActive(true);
		
		// The same index is forwarded to playerCar.SetLampState.
		playerCar.SetLampState(index);
	}
	
	/// <summary>
	/// 喇叭鸣叫的循环方法
	/// </summary>
	public void LoopHorn()
	{
		//达到喇叭播放的间隔便再次播放喇叭声
		if(hornIntervalLeftTime < 0)
		{
			// The interval is reset before the sound plays, which gates the next press.
			hornIntervalLeftTime = hornMinInterval;
			dataConfigure.PlaySound("LowSpeedHorn", 1);
		}
		
	}
	
	/// <summary>
	/// 喇叭声停止，目前无须处理
	/// </summary>
	public void StopHorn()
	{
		
	}
	
	/// <summary>
	/// 交通信号灯的初始化
	/// </summary>
	public void InitTrafficeLight()
	{
		// With the defaults the first countdown is 1.25 s.
		lightIntervalTimeLeft = lightIntervalTime + lightIntervalInitDelayTime;	//交通信号灯开始时也要延迟
		
		//从交通信号灯的最左边开始
		currentLightIndex = 0;
		
		//先设置所有的灯光为红色，然后关闭所有的灯，再打开最左边一个灯的状态
		for(int i = 0;i<trafficeLights.Length;i++)
		{
			// All lights start inactive and red. Only the first one is switched on below.
			trafficeLights[i].gameObject.SetActive(false);
			trafficeLights[i].spriteId = redLightSpriteId;
		}
		
		trafficeLights[currentLightIndex].gameObject.SetActive(true);
		
		// Every light that switches on plays this same sound, including the first.
		dataConfigure.PlaySound("TrafficGreed", 1);
		
		// Makes the lights visible; the final sequence step scales them back to zero.
		trafficeLightParent.localScale = Vector3.one;
		
	}
	
	/// <summary>
	/// 切换至交通信号灯的下一个状态
	/// </summary>
	public void NextTrafficLightState()
	{
		//从左往右开始点亮指示灯
		currentLightIndex ++;
		
		
		//从左往右逐次点亮
		if(currentLightIndex < trafficeLights.Length)
		{
			// Steps 1 to Length−1 each reveal one more red light. With 3 lights, light 1 comes on
			// at 1.25 s and light 2 at 2.25 s.
			trafficeLights[currentLightIndex].gameObject.SetActive(true);
			dataConfigure.PlaySound("TrafficGreed", 1);
		}
		//所有灯都点亮
		else if(currentLightIndex == trafficeLights.Length)
		{
			//把所有的亮灯设置下
			for(int i = 0;i<trafficeLights.Length;i++)
			{
				// At step Length every light turns green together and a different sound plays.
				// With 3 lights and default timing this happens at 3.25 s.
				trafficeLights[i].spriteId = greenLightSpriteId;
			}
			
			dataConfigure.PlaySound("TrafficRed", 1);
		}
		else
		{
			// The step after all lights turn green hides them and resumes the game, at 4.25 s with
			// 3 lights and default timing.
			trafficeLightParent.localScale = Vector3.zero;
			gameControlCenter.ResumeGame();
		}
	}
	
	/// <summary>
	/// 设置控制按钮是否显示
	/// </summary>
	public void ToggleControlButtons(bool flag)
	{
		// Hides by scaling to zero rather than deactivating, so the buttons' GameObjects stay
		// active.
		if(flag)
		{
			controlButtonParent.localScale = Vector3.one;
		}
		else
		{
			controlButtonParent.localScale = Vector3.zero; 
		}
	}
	
	/// <summary>
	/// 设置玩家实时信息的显示
	/// </summary>
	public void ToggleRacerInfo(bool flag)
	{
		// Scales the live-info root. Update keeps writing text into it even while it is hidden.
		if(flag)
		{
			racerInfoParent.localScale = Vector3.one;
		}
		else
		{
			racerInfoParent.localScale = Vector3.zero;
		}
	}
	
	/// <summary>
	/// 设置暂停按钮的显示
	/// </summary>
	public void TogglePauseGameButton(bool flag)
	{
		// Scales only the pause button, separately from the control root.
		if(flag)
		{
			pauseButton.gameObject.transform.localScale = Vector3.one;
			
		}
		else
		{
			pauseButton.gameObject.transform.localScale = Vector3.zero;
		}
	}
	
	/// <summary>
	/// 显示近距离超车获取的分数
	/// </summary>
	public void ShowOvertakeScore(float xPosition)
	{
		//casual模式下不会有超车统计
		if(dataConfigure.currentGameMode == GameMode.Casual)
		{
			// Casual returns early, so it never counts overtakes or adds overtake score.
			return;
		}
		
		// Both counters grow before the branch, so GetCloseOverTakeScore receives the chain length
		// including this overtake.
		currentCloseOvertakesCount ++;
		totalCloseOvertakesCount ++;
		
		//距离上次近距超车时间在设定的大连击时间间隔内
		if(overtakesleftTime > ConstDataConfigure.CloseOvertakesMaxIntervalTime - ConstDataConfigure.CloseOvertakesAwardIntervalTime)
		{
			// Taken when the previous overtake was less than CloseOvertakesAwardIntervalTime ago.
			// The timer starts at CloseOvertakesMaxIntervalTime, so with 3 and 1 an overtake 0.6 s
			// later finds 2.4 > 2. A chain adds a doubled Squish bonus at the midpoint and a
			// doubled count score. The lane only changes the second label's colour.
			if(playerCar.inOpposingLaneState)
			{
				ShowClosedOvertakeScore(ConstDataConfigure.SquishCloseOvertakeScore*2,
					(preCloseOvertakesPosition + xPosition * closeOvertakePositionScale)/2,
					0f,
					Color.green);
				// Updated after the midpoint label, because the midpoint still needs the previous
				// position.
				preCloseOvertakesPosition = xPosition * closeOvertakePositionScale;	//把xPosition转化为UI的位置
				ShowClosedOvertakeScore(ConstDataConfigure.GetCloseOverTakeScore(currentCloseOvertakesCount)*2,
					preCloseOvertakesPosition,
					0f,
					Color.green);
			}
			else
			{
				ShowClosedOvertakeScore(ConstDataConfigure.SquishCloseOvertakeScore*2,
					(preCloseOvertakesPosition + xPosition * closeOvertakePositionScale)/2,
					0f,
					Color.green);
				preCloseOvertakesPosition = xPosition * closeOvertakePositionScale;	//把xPosition转化为UI的位置
				ShowClosedOvertakeScore(ConstDataConfigure.GetCloseOverTakeScore(currentCloseOvertakesCount)*2 ,
					preCloseOvertakesPosition,
					0f,
					Color.yellow);
			}
		}
		else
		{
			if(playerCar.inOpposingLaneState)
			{
				// Opposing-lane overtakes outside a chain score double.
				opposingLaneCloseOvertakesCount ++;
				preCloseOvertakesPosition = xPosition * closeOvertakePositionScale;
				ShowClosedOvertakeScore(ConstDataConfigure.GetCloseOverTakeScore(currentCloseOvertakesCount)*2,
					preCloseOvertakesPosition,
					0f,
					Color.green);
			}
			else
			{
				preCloseOvertakesPosition = xPosition * closeOvertakePositionScale;
				// The only case with an undoubled score: outside a chain and not in the opposing
				// lane.
				ShowClosedOvertakeScore(ConstDataConfigure.GetCloseOverTakeScore(currentCloseOvertakesCount) ,
					preCloseOvertakesPosition,
					0f,
					Color.yellow);
			}
		}
		
		// Every overtake restarts the window, so a chain continues for as long as overtakes keep
		// coming.
		overtakesleftTime = ConstDataConfigure.CloseOvertakesMaxIntervalTime;
		
	}
	
	/// <summary>
	/// Adds score to overTakeScore, which is part of totalScore. It then spawns a label from the
	/// prefab under this HUD's transform and passes it the "+score" text, X, Y and colour.
	/// </summary>
	private void ShowClosedOvertakeScore(int score,float uiXLocalPosition,float initUiYLocalPosition,Color textColor)
	{
		overTakeScore += score;
		ClosedOvertakeScore overtakeScore = ((GameObject)Instantiate(
			closeOvertakesScorePrefab)).GetComponent<ClosedOvertakeScore>();
		// The label is parented to this HUD, so the given X and Y are local to it.
		overtakeScore.MyTransform.parent = transform;
		overtakeScore.SetOvertakeScore(
			"+" + score.ToString(),uiXLocalPosition,initUiYLocalPosition,textColor);
		
	}
	
	/// <summary>
	/// 成功挑战下一场游戏的情况下记录分数和时间奖励
	/// </summary>
	public void DefeateChallenger(int index, float leftTime,bool showNotification = false)
	{
		// index is zero-based; index + 1 is used as the rival count. Score and time totals grow
		// even without a notification. With showNotification, the coin label gets "+" and the
		// truncated leftTime × the mode's totalCountDownTimeLeftCoinRatio. The coin sprite is then
		// offset by a fixed width per character: "+12" at 0.1 gives 0.3.
		challengeAwardTotalScore += ConstDataConfigure.GetChallengeDefeatArardScore(index);
		
		challengeCountTimeTotalLeft += leftTime;
		
		//成就开关打开且管理对象已经初始化
		if(ConstDataConfigure.ShowAchievement && gameControlCenter.dataConfigure.achievementMenu != null)
		{
			// Only raises totalRivalDefeated, never lowers it, then saves the achievements on
			// every defeat while the feature is on.
			gameControlCenter.dataConfigure.achievementMenu.DetectNewAchievement(AchievementType.RivalDefeated,index + 1);
			
			if(gameControlCenter.dataConfigure.achievementMenu.totalRivalDefeated < index + 1)
			{
				gameControlCenter.dataConfigure.achievementMenu.totalRivalDefeated = index + 1;
			}
			gameControlCenter.dataConfigure.achievementMenu.DetectNewAchievement(AchievementType.TotalRivalDefeated,index + 1);
			gameControlCenter.dataConfigure.SaveAchievement(ref gameControlCenter.dataConfigure.achievementMenu);
		}
		
		if(showNotification)
		{
			// Alpha is reset to 1 because an earlier notification's tween faded it to 0.
			Color textColor = challengeDefeatedCountdownTimeLeft.color;
			textColor.a = 1;
			challengeDefeatedCountdownTimeLeft.color = textColor;
			
			/**********显示击败对手陈述部分**********/
			//显示挑战赛倒计时描述
			challengeDefeatedCountdownTimeLeft.text = challengeDefeatedWinStr;
			
			//成功挑战下一场游戏的陈述描述
			challengeDefeatedCountdownTimeLeft.text = "AWESOME!\nA rival was defeated.";
			
			
			//从小逐渐放大
			challengeDefeatedCountdownTimeLeft.MyTransform.localScale = Vector3.zero;
			
			// Kills tweens targeting the label itself, that is a pending colour fade. The scale
			// tween targets its transform instead.
			HOTween.Kill(challengeDefeatedCountdownTimeLeft);
			HOTween.To(challengeDefeatedCountdownTimeLeft.MyTransform, challengerNotificationTweenTime,
				new TweenParms().Prop("localScale", Vector3.one));
			
			//逐渐消失
			textColor.a = 0f;
			// The label scales up over tweenTime, holds for WinDuration, then fades over
			// tweenTime. When the fade completes, BegineShowChallengeDefeatedLeftTimeAward starts.
			// With 0.3 and a 2 s duration, the fade starts at 2.3 s and the chain continues at 2.6
			// s.
			HOTween.To(challengeDefeatedCountdownTimeLeft, challengerNotificationTweenTime,
				new TweenParms().Prop("color", textColor).Delay(challengeDefeatedWinDuration + challengerNotificationTweenTime).OnComplete(BegineShowChallengeDefeatedLeftTimeAward));
			/**********显示击败对手陈述部分结束**********/
		
			/**********显示剩余时间奖励部分**********/
			//取得挑战赛倒计时剩余时间的awards coins对应的金币数
			int currentGameAwardCoinsSum = (int)(leftTime * gameControlCenter.gameOverMenu.gameOverItemList[(int)gameControlCenter.dataConfigure.currentGameMode].totalCountDownTimeLeftCoinRatio);
			
			//设置对应的显示字符
			challengeDefeatedLeftTimeAwardCoins.text = "+" + currentGameAwardCoinsSum.ToString();
							
			//根据字符长度调整coin符号的位置
			challengeDefeatedLeftTimeAwardCoinSprite.XLocalPosition = challengeDefeatedLeftTimeAwardCoinsTextWidth*challengeDefeatedLeftTimeAwardCoins.text.Length;
			/**********显示剩余时间奖励部分结束**********/
		}
	}
	/// <summary>
	/// Second stage of the defeat sequence. It starts the colour pulse Update runs on the time
	/// text, plays the coin sound, and bobs the coin label from tweenPosition.y to .x and back with
	/// two Yoyo loops. When that finishes it calls BeginShowChallengeDefeatedNotification.
	/// </summary>
	public void BegineShowChallengeDefeatedLeftTimeAward()
	{
		//剩余时间开始颜色变化
		challengeDefeatedLeftTimeTweenHighLightFlag = false;
		challengeDefeatedLeftTimeTweenLeftTime = challengeDefeatedLeftTimeTweenHighLightInterval;
		challengeTimeLeftTextMesh.color = challengeDefeatedLeftTimeTweenNormalColor;
		
		//播放声音
		dataConfigure.PlaySound("GainCoins", 1);
		
		//闪烁
		HOTween.Kill(challengeDefeatedLeftTimeAwardCoins);
		// Snaps to the start Y before tweening, because a killed tween may have left the label
		// partway.
		challengeDefeatedLeftTimeAwardCoins.YLocalPosition = challengeDefeatedLeftTimeAwardCoinsTweenPosition.y;
		
		HOTween.To(challengeDefeatedLeftTimeAwardCoins,challengeDefeatedLeftTimeAwardCoinsTime,
			new TweenParms().Prop("YLocalPosition",challengeDefeatedLeftTimeAwardCoinsTweenPosition.x).OnComplete(BeginShowChallengeDefeatedNotification).Loops(2,LoopType.Yoyo));
			
	}
	/// <summary>
	/// Third stage. It stops the pulse; a negative time disables it in Update. Then it either ends
	/// the game as a win, or shows the next-rival notice with the same scale-up, hold and fade
	/// pattern.
	/// </summary>
	public void BeginShowChallengeDefeatedNotification()
	{
		//剩余时间停止颜色变化
		challengeDefeatedLeftTimeTweenLeftTime = -1;
		challengeDefeatedLeftTimeTweenHighLightFlag = false;
		challengeTimeLeftTextMesh.color = challengeDefeatedLeftTimeNormalColor;
		
		// A win is declared when currentChallengeNpcIndex equals the number of rival prefabs.
		if(gameControlCenter.npcFactory.currentChallengeNpcIndex == gameControlCenter.npcFactory.challengeNpcPrefabList.Count)
		{
			//征服赛道游戏结束
			gameControlCenter.GameOver(true);
		}
		else
		{
			Color textColor = challengeDefeatedCountdownNotification.color;
			textColor.a = 1;
			challengeDefeatedCountdownNotification.color = textColor;
			
			/**********显示下一个对手来临部分**********/
			//挑战赛对手倒计时描述
			challengeDefeatedCountdownNotification.text = challengeDefeatedComingStr;
				
			//从小逐渐放大
			challengeDefeatedCountdownNotification.MyTransform.localScale = Vector3.zero;
			
			// Kills any pending colour fade on this label before restarting its animation.
			HOTween.Kill(challengeDefeatedCountdownNotification);
			HOTween.To(challengeDefeatedCountdownNotification.MyTransform, challengerNotificationTweenTime,
				new TweenParms().Prop("localScale", Vector3.one));
				
			//逐渐消失
			textColor.a = 0f;
			// This fade has no OnComplete, so the defeat sequence ends here.
			HOTween.To(challengeDefeatedCountdownNotification, challengerNotificationTweenTime,
				new TweenParms().Prop("color", textColor).Delay(challengeDefeatedComingDuration+challengerNotificationTweenTime));
			/**********显示下一个对手来临部分结束**********/
		}
	}
}
