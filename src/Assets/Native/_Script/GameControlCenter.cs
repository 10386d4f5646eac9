/*
 * Runs one race scene. Awake publishes the instance through Singleton and loads options. Start
 * wires the camera, road, traffic factory, player car and menus together, then calls GetReady.
 * Start relies on Unity running every Awake before any Start, so RoadControlCenter.Singleton
 * already returns its instance. After that the scene moves through GameState values: GetReady sets
 * Ready, PauseGame and ResumeGame swap menus and Time.timeScale, and GameOver switches to the over
 * menu once. TryAgain restarts by reloading the racing scene.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class GameControlCenter : MonoBehaviour
{
	#region public property
	
	public DataConfigure dataConfigure;
	
	public NpcFactory npcFactory;
	public Camera UICamera;
	
	public Racer playerCar;
	
	public RacerCameraControl racerCamera;
	
	public RoadControlCenter roadControlCenter;
	public OverMenu gameOverMenu;
	public PauseMenu gamePasumenu;
	public PlayingMenu gamePlaymenu;
	public ShowFps showFps;
	public SubmitMenu submitMenu;
	#endregion
	
	#region private property
	
	/// <summary>
	/// Starts as Pause and is read by other components, such as RacerCameraControl, which stops
	/// easing the view once this is Over.
	/// </summary>
	public GameState currentGameState = GameState.Pause;
	
	static GameControlCenter _gameControlCenter;
	
	
	#endregion
	
	
	
	#region system function
	
	public static GameControlCenter Singleton()
	{
		return _gameControlCenter;
	}
	
	void Awake()
	{
		_gameControlCenter = this;
		 
		ConstDataConfigure.LoadOptions();
	}
	
	// Use this for initialization
	void Start ()
	{ 
		
		if(dataConfigure == null)
		{
			dataConfigure = DataConfigure.Singleton();
		}
		
		dataConfigure.currentUICamera = UICamera;
		
		
		
		racerCamera.Init();
		
		if(roadControlCenter == null)
		{
			roadControlCenter = RoadControlCenter.Singleton();
		}
		
		roadControlCenter.Init();
		
		
		
		npcFactory = NpcFactory.Singleton();
		
		npcFactory.Init();
		
		
		
		// playerCar is replaced by what InitRacingRacer returns, so later steps use the configured
		// racer for currentRacerIndex.
		playerCar = ConstDataConfigure.InitRacingRacer(playerCar,dataConfigure.currentRacerIndex);
		playerCar.SetShadowPosition(npcFactory.shadowOffsetFlag.x,npcFactory.shadowOffsetFlag.z);
		// Time Attack places a start marker half a car length ahead and a finish marker
		// TimeAttackTargetDistance beyond it. For example, car length 4 and distance 1000 put them
		// at 2 and 1002.
		if(dataConfigure.currentGameMode == GameMode.TimeAttack)
		{
			PropertyAccessor starPoint = ((GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Roads/StartPoint"))).GetComponent<PropertyAccessor>();
			
			starPoint.ZPosition = playerCar.length*0.5f;
			
			
			PropertyAccessor endPoint = ((GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Roads/FinishPoint"))).GetComponent<PropertyAccessor>();
			
			endPoint.ZPosition = playerCar.length*0.5f + ConstDataConfigure.TimeAttackTargetDistance;
			
			
			// Freezes scaled time. The GetReady tween uses TimeScaleIndependentUpdate, so it still
			// runs while time is frozen.
			Time.timeScale = 0f;
			
		}
		
		// Parents dataConfigure to the car at its local origin so it travels with the player.
		dataConfigure.transform.parent = playerCar.MyTransform;
		dataConfigure.transform.localPosition = Vector3.zero;
		
		
		
		
		gamePlaymenu.Init();
		gamePlaymenu.ToggleRacerInfo(false);
		
		gamePasumenu.option.dataConfigure = dataConfigure;
		
		gamePasumenu.option.InitControlTypeCheck();
		
		gamePasumenu.option.UICamera = UICamera;
		
		
		
		
		
		dataConfigure.PlayMusic(TrafficRacerAudioControlKeys.bgMusicRaceingScene(dataConfigure.currentGameMode), 0f);
		GetReady();
		submitMenu.dataConfigure = dataConfigure;
		submitMenu.gameObject.SetActive(false);
		
			
		
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Refreshes traffic and skid sounds on every frame the flag is set. The flag is not
		// cleared here.
		if(ConstDataConfigure.updateSoundValue)
		{
			npcFactory.UpdateTrafficNpcSoundValue();
			
			playerCar.InitSkidmarkSkidSound(null);
		}
		
		//Debug
		if(DataConfigure.DebugVersion)
		{
			if(Input.GetKeyUp(KeyCode.Menu))
			{
				
				dataConfigure.currentRacerIndex++;
				
				
				// Cycles through racer indices, so 17 wraps to 0, then reloads the scene through
				// TryAgain.
				dataConfigure.currentRacerIndex %= 18;
				
				TryAgain();
				
			}
		}
	}
	#endregion
	
	public void SetCamerasPosition(float positionValue)
	{
		racerCamera.SetCamerasPosition(positionValue);
	}
	
	public void ChangeCameraView()
	{
		racerCamera.NextCameraView();
	}
	
	#region game control state
	public void GetReady()
	{
		// Fades music to the lower of half the sound value and the music value. For example, sound
		// 0.8 and music 0.6 give 0.4.
		dataConfigure.FadeBgMusic( Mathf.Min( ConstDataConfigure.soundValue /2f,ConstDataConfigure.musicValue) );
		
		currentGameState = GameState.Ready;
		
		// Tweens InitSize to its current value, so the tween works as a 0.2-second timer that
		// ignores timeScale and then starts the traffic light.
		HOTween.To(showFps,0.2f, new TweenParms().Prop("InitSize",showFps.InitSize).OnComplete(gamePlaymenu.InitTrafficeLight).UpdateType(UpdateType.TimeScaleIndependentUpdate)); 
		
		gamePasumenu.Hide();
	}
	
	
	public void PauseGame()
	{
		gamePlaymenu.Hide();
		gamePasumenu.Show();
		
		// Scaled time stays at 0 until ResumeGame sets it back to 1.
		Time.timeScale = 0f;
		
		currentGameState = GameState.Pause;
	}
	
	public void ResumeGame()
	{
		gamePlaymenu.Show();
		
		Time.timeScale = 1f;
		
		currentGameState = GameState.Runing;
		
		dataConfigure.FadeBgMusic(ConstDataConfigure.musicValue);
	}
	
	public void GameOver(bool challengeFlag = false)
	{
		// Casual mode never ends, so the state and menus stay unchanged.
		if(dataConfigure.currentGameMode == GameMode.Casual)
		{
			return;
		}
		
		// The guard keeps repeated calls from reshowing the over menu or overwriting
		// challengeResultFlag.
		if(currentGameState != GameState.Over)
		{
			gamePlaymenu.Hide();
			
			gameOverMenu.challengeResultFlag = challengeFlag;
			
			currentGameState = GameState.Over;
			
			gameOverMenu.Show();
		}
	}
	
	#endregion
	
	#region game scoring
	
	public void GameBestScore()
	{
		// The score is truncated to int. Only the true result of SaveBestScore is logged.
		if(dataConfigure.SaveBestScore(dataConfigure.currentGameMode,dataConfigure.currentTimeType, (int)gamePlaymenu.totalScore, SceneType.City))
		{
			Debug.Log("New Record");
		}
	}
	
	#endregion
	
	
	#region game loop control
	
	public void TryAgain()
	{
		dataConfigure.LoadRacingScene();
	}
	
	#endregion
	
}
