/*
 * Keeps one persistent object that holds the player's session choices (racer, road, mode, scene,
 * time), the coin balance and the high-score table for each mode, and writes them to PlayerPrefs
 * under fixed string keys. Callers reach it through Singleton(), which builds it from a Resources
 * prefab on first use. Awake removes duplicates and restores saved settings, and Start builds the
 * achievement menu, loads high scores and starts background music. Scene changes go through
 * LoadScene, which saves data, spawns a Loading prefab and sets a lower music target that Update
 * approaches frame by frame. UI panels are built from Resources the first time they are shown and
 * reused after that, and coin changes refresh every registered GameCoins display.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DataConfigure : MonoBehaviour {

	/// <summary>
	/// Set by the first instance's Awake and read by Singleton; later copies destroy themselves.
	/// </summary>
	private static DataConfigure _dataConfigure;

	/// <summary>
	/// When true, LoadData leaves the session choices at their inspector values instead of reading
	/// them from PlayerPrefs.
	/// </summary>
	[SerializeField]
	private bool _debugVersion=false;

	/// <summary>
	/// LoadData restores the session choices only when this is true and _debugVersion is false; the
	/// coin balance is restored either way.
	/// </summary>
	public bool loadDataFlag;
	
	public int currentRacerIndex;
	public RoadType currentRoadType;
	public GameMode currentGameMode;
	public SceneType currentSceneType;
	public TimeType currentTimeType;
	/// <summary>
	/// Coin balance, stored under "GameCoins" by SaveData and read back in LoadData with the
	/// current value as the default.
	/// </summary>
	public int gameCoins=0;

	/// <summary>
	/// Displays that get coin refresh, flash and button calls; AddGameCoinControls drops destroyed
	/// entries before each broadcast.
	/// </summary>
	public List<GameCoins> gameCoinControls=new List<GameCoins>();

	public Store storeMenu=null;
	public HighScore highScore = null;
	public RateMenu rateMenu = null;
	public GeneralLeaderBoard generalLeaderBoard=null;
	public Achievement achievementMenu = null;
	public Camera currentUICamera;

	/// <summary>
	/// ID of the track last started by PlayMusic; while it is empty, PlayMusic has nothing to stop
	/// before starting the next track.
	/// </summary>
	public string currentBgMusicId=string.Empty;
	public float currentDistance;

	public Loading currentLoading=null;

	public AudioSource bgMusic;
	
	/// <summary>
	/// Volume units per unscaled second; at 0.5, a fade from 1.0 down to 0.3 takes 1.4 seconds.
	/// </summary>
	public float fadeOutSpeed = 0.5f;

	public float loadingMusicValue=0.3f;


	/// <summary>
	/// FadeBgMusic sets this flag and fadeOutValue; Update moves the volume toward the value while
	/// the flag is true and clears it on arrival.
	/// </summary>
	public bool fadeOutFlag = false;
	public float fadeOutValue = 0;



	/// <summary>
	/// If no instance is registered, this instantiates the "DataConfigure" prefab. Awake on the new
	/// copy runs during Instantiate and normally registers it, and GetComponent then reads the same
	/// component. An error is logged if the spawned object has no DataConfigure, and null is
	/// returned in that case.
	/// </summary>
	public static DataConfigure Singleton(){
		if(_dataConfigure==null){
			GameObject _prefab = (GameObject)Instantiate(Resources.Load("DataConfigure"));
			if(_prefab){
				_dataConfigure=_prefab.GetComponent<DataConfigure>();
				if(_dataConfigure==null){
					Debug.LogError("DataConfigure Get Error ");
				}
			}
		}
		return _dataConfigure;
	}

	/// <summary>
	/// Reading this static property creates the singleton if it does not exist yet.
	/// </summary>
	public static bool DebugVersion{
		get {
			return Singleton()._debugVersion;
		}
	}

	/// <summary>
	/// Picks a track only when bgMusic has no clip. The three menu scenes share the "BgMusicUI"
	/// track, Garage has its own track, and every other scene counts as a race and uses a track
	/// chosen by currentGameMode. The later steps run on every call, so Update can reapply the mute
	/// and volume settings from ConstDataConfigure without restarting the track.
	/// </summary>
	public void PlayBgMusic(){

		if(bgMusic==null || bgMusic.clip==null){

			AudioObject audioObj =null;
			if(Application.loadedLevelName=="Cover" || 
			   Application.loadedLevelName=="ModesSelect" ||
			   Application.loadedLevelName=="EnvironmentSelect"){
				audioObj = PlayMusic("BgMusicUI",ConstDataConfigure.musicValue);
			} else if(Application.loadedLevelName=="Garage") {
				audioObj = PlayMusic("BgMusicGarage",ConstDataConfigure.musicValue);
			} else {
				audioObj = PlayMusic(TrafficRacerAudioControlKeys.bgMusicRaceingScene(currentGameMode),ConstDataConfigure.musicValue);
			}
			currentBgMusicId = audioObj.audioID;
			bgMusic.clip = audioObj.audio.clip;
		}

		// Skips the settings step when there is still no clip to play.
		if(bgMusic==null || bgMusic.clip==null){
			return;
		}

		bgMusic.mute = !ConstDataConfigure.musicOn;
		bgMusic.volume = ConstDataConfigure.musicValue;
		bgMusic.loop = true;

		// Play is called only when the source is stopped, so repeated calls from Update do not
		// restart the track.
		if(!bgMusic.isPlaying){
			bgMusic.Play();
		}

	}

	/// <summary>
	/// If an instance already exists, this copy destroys itself. Otherwise it loads saved data,
	/// registers itself and is kept across scene loads.
	/// </summary>
	void Awake(){
		if(_dataConfigure!=null){
			Destroy(gameObject);
			return;
		}
		
		LoadData();
		
		_dataConfigure=this;
		DontDestroyOnLoad(gameObject);
		
	}

	void Start(){

		// The achievement menu is built only when ConstDataConfigure.ShowAchievement is on. It is
		// kept across scenes, filled from PlayerPrefs before Init and hidden at once.
		// ShowAchievement uses the same steps.
		if(achievementMenu==null && ConstDataConfigure.ShowAchievement){
			achievementMenu=((GameObject) Instantiate(Resources.Load("Prefabs/UI/Achievement"))).GetComponent<Achievement>();
			DontDestroyOnLoad(achievementMenu.gameObject);
			LoadAchievementData(ref achievementMenu);
			achievementMenu.Init(this);
			achievementMenu.Hide(true);
		}

		LoadAllHighScore();

		PlayBgMusic();
	}
	
	// Update is called once per frame
	void Update () {

		// While this global flag is set, PlayBgMusic runs every frame and pushes the current mute
		// and volume settings to bgMusic.
		if(ConstDataConfigure.updateMusicValue){

			PlayBgMusic();
		}

		// MoveTowards never overshoots the target, and unscaled time keeps the fade running while
		// Time.timeScale is 0. For example, at speed 0.5 and 60 fps the volume moves about 0.0083
		// per frame.
		if(fadeOutFlag && bgMusic!=null && bgMusic.clip!=null){
			bgMusic.volume = Mathf.MoveTowards(bgMusic.volume,fadeOutValue, fadeOutSpeed*Time.unscaledDeltaTime);
			// The fade stops once ConstDataConfigure.FloatEqule reports that the volume has
			// reached the target.
			if(ConstDataConfigure.FloatEqule(bgMusic.volume,fadeOutValue)){
				fadeOutFlag=false;
			}
		}
	
	}
	

	/// <summary>
	/// One list per mode, which GetModeHighScore selects. They are sorted highest score first after
	/// loading and before each insert.
	/// </summary>
	public List<HighScoreRecord> oneWayFourLaneHighScoreList = new List<HighScoreRecord>();
	public List<HighScoreRecord> twoWayFourLaneHighScoreList = new List<HighScoreRecord>();
	public List<HighScoreRecord> challengeHighScoreList = new List<HighScoreRecord>();
	public List<HighScoreRecord> timeTrialHighScoreList = new List<HighScoreRecord>();
	public List<HighScoreRecord> timeAttackHighScoreList = new List<HighScoreRecord>();

	/// <summary>
	/// A value of -1 means no play has been recorded. LoadPlayGameCount fills this from
	/// "StartEngine", and LoadRacingScene increments it while it is still negative.
	/// </summary>
	public int playCount=-1;
	/// <summary>
	/// Every read passes the current field as its default, so a missing key leaves the field
	/// unchanged. Enum fields are stored as ints and cast back.
	/// </summary>
	public void LoadData(){

		gameCoins = PlayerPrefs.GetInt("GameCoins",gameCoins);

		if(loadDataFlag && !_debugVersion){
			currentRacerIndex = PlayerPrefs.GetInt("CurrentRacerIndex",currentRacerIndex);
			currentRoadType = (RoadType)PlayerPrefs.GetInt("CurrentRoadType",(int)currentRoadType);
			currentGameMode = (GameMode)PlayerPrefs.GetInt("CurrentGameMode",(int)currentGameMode);
			currentSceneType = (SceneType)PlayerPrefs.GetInt("CurrentSceneType",(int)currentSceneType);
			currentTimeType = (TimeType)PlayerPrefs.GetInt("CurrentTimeType",(int)currentTimeType);
		}
	}
	
	
	/// <summary>
	/// Writes all six values unconditionally; loadDataFlag and _debugVersion affect only reading.
	/// </summary>
	public void SaveData(){
		PlayerPrefs.SetInt("GameCoins",gameCoins);
		PlayerPrefs.SetInt("CurrentRacerIndex",currentRacerIndex);
		PlayerPrefs.SetInt("CurrentRoadType",(int)currentRoadType);
		PlayerPrefs.SetInt("CurrentGameMode",(int)currentGameMode);
		PlayerPrefs.SetInt("CurrentSceneType",(int)currentSceneType);
		PlayerPrefs.SetInt("CurrentTimeType",(int)currentTimeType);
	}	
		
	/// <summary>
	/// Keys are the racer name plus a colon, so for a racer named "A" the unlock key is
	/// "A:RacerUnlock". The unlock state is stored as 1 or 0, and the current value is the default.
	/// Any stored value other than 1 counts as locked, and a locked racer returns early with its
	/// levels and arrays left as they are in memory. For each array, the current contents are
	/// serialized as the default and then parsed back in place, so a missing key leaves the array
	/// as it was.
	/// </summary>
	public void LoadPerformanceData(ref Performance racerPerformance){
		string frontStr=racerPerformance.RacerName+":";
		string tempArrayString=string.Empty;
		int tempRacerUnlock=0;
		if(racerPerformance.unlock){
			tempRacerUnlock=1;
		}
		tempRacerUnlock=PlayerPrefs.GetInt(frontStr+"RacerUnlock",tempRacerUnlock);
		if(tempRacerUnlock==1){
			racerPerformance.unlock=true;
		}else{
			racerPerformance.unlock=false;
			return;
		}
		
		racerPerformance.engineCurrentLevel=PlayerPrefs.GetInt(frontStr+"EngineCurrentLevel",racerPerformance.engineCurrentLevel);
		// Array keys end with a trailing colon, and SavePerformanceData uses the same spelling, so
		// the two methods must stay matched.
		tempArrayString=PlayerPrefs.GetString(frontStr+"EngineUnlockFlagArray:",ConstDataConfigure.Array2String(ref racerPerformance.engineUnlockFlagArray));
		ConstDataConfigure.String2Array(ref racerPerformance.engineUnlockFlagArray,tempArrayString);


		racerPerformance.handlingCurrentLevel=PlayerPrefs.GetInt(frontStr+"HandlingCurrentLevel",racerPerformance.handlingCurrentLevel);
		tempArrayString=PlayerPrefs.GetString(frontStr+"HandlingUnlockFlagArray:",ConstDataConfigure.Array2String(ref racerPerformance.handlingUnlockFlagArray));
		ConstDataConfigure.String2Array(ref racerPerformance.handlingUnlockFlagArray,tempArrayString);
		
		racerPerformance.brakingCurrentLevel=PlayerPrefs.GetInt(frontStr+"BrakingCurrentLevel",racerPerformance.brakingCurrentLevel);
		tempArrayString=PlayerPrefs.GetString(frontStr+"BrakingUnlockFlagArray:",ConstDataConfigure.Array2String(ref racerPerformance.brakingUnlockFlagArray));
		ConstDataConfigure.String2Array(ref racerPerformance.brakingUnlockFlagArray,tempArrayString);
		
		racerPerformance.frameCurrentLevel=PlayerPrefs.GetInt(frontStr+"FrameCurrentLevel",racerPerformance.frameCurrentLevel);
		tempArrayString=PlayerPrefs.GetString(frontStr+"FrameUnlockFlagArray:",ConstDataConfigure.Array2String(ref racerPerformance.frameUnlockFlagArray));
		ConstDataConfigure.String2Array(ref racerPerformance.frameUnlockFlagArray,tempArrayString);
		
		racerPerformance.bodyColorCurrentIndex=PlayerPrefs.GetInt(frontStr+"BodyColorCurrentIndex",racerPerformance.bodyColorCurrentIndex);
		tempArrayString=PlayerPrefs.GetString(frontStr+"BodyColorUnlockFlagArray:",ConstDataConfigure.Array2String(ref racerPerformance.bodyColorUnlockFlagArray));
		ConstDataConfigure.String2Array(ref racerPerformance.bodyColorUnlockFlagArray,tempArrayString);
		
		
		racerPerformance.wheelCurrentIndex=PlayerPrefs.GetInt(frontStr+"WheelCurrentIndex",racerPerformance.wheelCurrentIndex);
		tempArrayString=PlayerPrefs.GetString(frontStr+"WheelUnlockFlagArray:",ConstDataConfigure.Array2String(ref racerPerformance.wheelUnlockFlagArray));
		ConstDataConfigure.String2Array(ref racerPerformance.wheelUnlockFlagArray,tempArrayString);

		
	}
	/// <summary>
	/// Writes every field whether or not the racer is unlocked, using the same keys that
	/// LoadPerformanceData reads.
	/// </summary>
	public void SavePerformanceData(ref Performance racerPerformance){
		string frontStr=racerPerformance.RacerName+":";
		int tempRacerUnlock=0;
		if(racerPerformance.unlock){
			tempRacerUnlock=1;
		}else{
			tempRacerUnlock=0;
		}
		PlayerPrefs.SetInt(frontStr+"RacerUnlock",tempRacerUnlock);
		
		PlayerPrefs.SetInt(frontStr+"EngineCurrentLevel",racerPerformance.engineCurrentLevel);
		PlayerPrefs.SetString(frontStr+"EngineUnlockFlagArray:",ConstDataConfigure.Array2String(ref racerPerformance.engineUnlockFlagArray));

		PlayerPrefs.SetInt(frontStr+"HandlingCurrentLevel",racerPerformance.handlingCurrentLevel);
		PlayerPrefs.SetString(frontStr+"HandlingUnlockFlagArray:",ConstDataConfigure.Array2String(ref racerPerformance.handlingUnlockFlagArray));
		
		PlayerPrefs.SetInt(frontStr+"BrakingCurrentLevel",racerPerformance.brakingCurrentLevel);
		PlayerPrefs.SetString(frontStr+"BrakingUnlockFlagArray:",ConstDataConfigure.Array2String(ref racerPerformance.brakingUnlockFlagArray));

		PlayerPrefs.SetInt(frontStr+"FrameCurrentLevel",racerPerformance.frameCurrentLevel);
		PlayerPrefs.SetString(frontStr+"FrameUnlockFlagArray:",ConstDataConfigure.Array2String(ref racerPerformance.frameUnlockFlagArray));
		
		
		PlayerPrefs.SetInt(frontStr+"BodyColorCurrentIndex",racerPerformance.bodyColorCurrentIndex);
		PlayerPrefs.SetString(frontStr+"BodyColorUnlockFlagArray:",ConstDataConfigure.Array2String(ref racerPerformance.bodyColorUnlockFlagArray));
		
		PlayerPrefs.SetInt(frontStr+"WheelCurrentIndex",racerPerformance.wheelCurrentIndex);
		PlayerPrefs.SetString(frontStr+"WheelUnlockFlagArray:",ConstDataConfigure.Array2String(ref racerPerformance.wheelUnlockFlagArray));

	}
	
	/// <summary>
	/// The unlock state is stored as 1 or 0 under the item's EnvironmentItemId key, with the
	/// current state as the default. Any other stored value counts as locked. SetState then applies
	/// the result to the item.
	/// </summary>
	public void LoadEnvironmentItemData(ref EnvironmentItem environmentItem){
		int tempUnlock=1;
		
		if(environmentItem.unlock){
			tempUnlock=1;
		}else{
			tempUnlock=0;
		}
		
		tempUnlock=PlayerPrefs.GetInt(TrafficRacerPlayerPrefsKeys.EnvironmentItemId(environmentItem),tempUnlock);
		
		if(tempUnlock==1){
			environmentItem.unlock=true;
		}else{
			environmentItem.unlock=false;
		}
		environmentItem.SetState(environmentItem.unlock);
	}
	
	/// <summary>
	/// Stores the environment unlock state as 1 or 0 under the same key that
	/// LoadEnvironmentItemData reads.
	/// </summary>
	public void SaveEnvironmentItemData(ref EnvironmentItem environmentItem){
		int tempUnlock=0;
		if(environmentItem.unlock){
			tempUnlock=1;
		}else{
			tempUnlock=0;
		}
		PlayerPrefs.SetInt(TrafficRacerPlayerPrefsKeys.EnvironmentItemId(environmentItem),tempUnlock);
	}
	
	
	/// <summary>
	/// Same pattern as LoadEnvironmentItemData, keyed by GameModeItemId, and the result is applied
	/// through SetState.
	/// </summary>
	public void LoadModesSelectItemData(ref ModesSelectItem gameModeItem){
		int tempUnlock=1;
		
		if(gameModeItem.unlock){
			tempUnlock=1;
		}else{
			tempUnlock=0;
		}
		
		tempUnlock=PlayerPrefs.GetInt(TrafficRacerPlayerPrefsKeys.GameModeItemId(gameModeItem),tempUnlock);
		
		if(tempUnlock==1){
			gameModeItem.unlock=true;
		}else{
			gameModeItem.unlock=false;
		}
		gameModeItem.SetState(gameModeItem.unlock);
	}
	
	public void SaveModesSelectItemData(ref ModesSelectItem gameModeItem){
		int tempUnlock=0;
		if(gameModeItem.unlock){
			tempUnlock=1;
		}else{
			tempUnlock=0;
		}
		PlayerPrefs.SetInt(TrafficRacerPlayerPrefsKeys.GameModeItemId(gameModeItem),tempUnlock);
	}
	
	/// <summary>
	/// Returns "Player" until a name has been saved.
	/// </summary>
	public string LoadDefaultPlayerName(){
		return PlayerPrefs.GetString(TrafficRacerPlayerPrefsKeys.defaultPlayerName
		                             ,"Player");
	}
	public void SaveDefaultPlayerName(string playerName){
		PlayerPrefs.SetString(TrafficRacerPlayerPrefsKeys.defaultPlayerName
		                      ,playerName);
	}
	
	/// <summary>
	/// Returns 0.25 until a density has been saved.
	/// </summary>
	public float LoadDefaultTrafficDensity(){
		return PlayerPrefs.GetFloat(TrafficRacerPlayerPrefsKeys.defaultTrafficDensity
		                            ,0.25f);
	}
	public void SaveDefaultTrafficDensity(float density){
		PlayerPrefs.SetFloat(TrafficRacerPlayerPrefsKeys.defaultTrafficDensity,density);
	}
	
	/// <summary>
	/// The stored value defaults to 0, so this returns true until SaveRataGame stores 1; after
	/// that, ShowRateMenu no longer opens the prompt.
	/// </summary>
	public bool LoadShowRataGame(){
		int rateGame=PlayerPrefs.GetInt(TrafficRacerPlayerPrefsKeys.RateGame);
		if(rateGame==0){
			return true;
		}
		return false;
	}
	public void SaveRataGame(){
		PlayerPrefs.SetInt(TrafficRacerPlayerPrefsKeys.RateGame,1);
	}
	


	/// <summary>
	/// Returns 0 when the "NewRecordCount" key is absent.
	/// </summary>
	public int LoadNewReocrdCount(){
		return PlayerPrefs.GetInt("NewRecordCount",0);
	}

	/// <summary>
	/// Increments the counter by reading the stored value and writing back one more.
	/// </summary>
	public void IncreaseNewReocrdCount(){
		PlayerPrefs.SetInt("NewRecordCount",LoadNewReocrdCount()+1);
		LoadNewReocrdCount();
	}

	/// <summary>
	/// The stored best is keyed by mode and time only, not by scene. A stored score that is
	/// strictly higher rejects the new one; an equal score is overwritten. For example, with 500
	/// stored, 500 saves and returns true, while 499 returns false. The saved record carries no
	/// player name, and the scene set on the loaded record is not written back.
	/// </summary>
	public bool SaveBestScore(GameMode targetMode,TimeType targetTime,int targetScore,SceneType targetSceneType=SceneType.City){
		HighScoreRecord tempRecord=HighScoreRecord.Parse(
			PlayerPrefs.GetString(TrafficRacerPlayerPrefsKeys.BestScore(targetMode,targetTime),string.Empty));
		tempRecord.sceneType=targetSceneType;
		if(tempRecord.score > targetScore){			
			return false;
		}else{
			HighScoreRecord record=new HighScoreRecord();
			record.gameMode=targetMode;
			record.timeType=targetTime;
			record.sceneType=targetSceneType;
			record.score=targetScore;
			PlayerPrefs.SetString(TrafficRacerPlayerPrefsKeys.BestScore(targetMode,targetTime),record.ToString());
			return true;
		}
	}

	/// <summary>
	/// Parses the stored best for this mode and time from an empty string when nothing has been
	/// saved.
	/// </summary>
	public HighScoreRecord LoadBestScore(GameMode targetMode,TimeType targetTime){
		return HighScoreRecord.Parse(
			PlayerPrefs.GetString(TrafficRacerPlayerPrefsKeys.BestScore(targetMode,targetTime),string.Empty));
	}
	
	/// <summary>
	/// Stamps the new record with the current mode, scene and time but does not store it;
	/// AddModeHighScoreIndex does that.
	/// </summary>
	public HighScoreRecord CreateCurrentNewRecord(string playerName,int score){
		HighScoreRecord newRecord=new HighScoreRecord();
		newRecord.gameMode=currentGameMode;
		newRecord.sceneType = currentSceneType;
		newRecord.timeType=currentTimeType;
		newRecord.playerName=playerName;
		newRecord.score=score;

		return newRecord;
	}
	/// <summary>
	/// Returns null for any mode without a list here, and callers treat null as "no table".
	/// </summary>
	public List<HighScoreRecord> GetModeHighScore(GameMode targetMode){
		if(targetMode == GameMode.OneWayFourLane){
			return oneWayFourLaneHighScoreList;
		}else if(targetMode == GameMode.TwoWayFourLane){
			return twoWayFourLaneHighScoreList;
		}else if(targetMode == GameMode.Challenge){
			return challengeHighScoreList;
		}else if(targetMode == GameMode.TimeTrial){
			return timeTrialHighScoreList;
		}else if(targetMode == GameMode.TimeAttack){
			return timeAttackHighScoreList;
		}
		
		return null;
	}
	
	/// <summary>
	/// Sorts the list in place, highest first, then returns the first index among the top
	/// HighScoreRrecordCount entries whose score is strictly lower, so ties stay above the new
	/// score. If no entry is lower and the list is not full, the new score goes at the end. For
	/// example, with [900,700,500] and a limit of 10, a score of 700 gets index 2 and a score of
	/// 400 gets index 3. The method returns -1 when the list is full with no lower entry, or when
	/// the mode has no list.
	/// </summary>
	public int NewModeHighScoreIndex(GameMode targetMode,int score){
		int retNewModeHighScoreIndex=-1;
		
		List<HighScoreRecord> searchList=GetModeHighScore(targetMode);
		if(searchList==null){
			return retNewModeHighScoreIndex;
		}
		
		SortHighScore(ref searchList,HighScoreRecordSortOption.ByScore,HighScoreRecordSortDirection.Decrease);
		
		for(int i=0;i<searchList.Count && i< ConstDataConfigure.HighScoreRrecordCount;i++){
			if(searchList[i].score < score){
				retNewModeHighScoreIndex = i;
				break;
			}
		}
		
		if(retNewModeHighScoreIndex==-1 && searchList.Count<ConstDataConfigure.HighScoreRrecordCount){
			retNewModeHighScoreIndex=searchList.Count;
		}
		
		return retNewModeHighScoreIndex;
	}
	
	/// <summary>
	/// Rejects -1 and any index at or past the limit. The optional re-sort keeps the list in the
	/// order NewModeHighScoreIndex used, so the index still points to the same slot. Insert shifts
	/// lower entries down, so the list in memory can grow past the limit, but SaveModeHighScore
	/// writes only the top entries. Returns the index used, or -1.
	/// </summary>
	public int AddModeHighScoreIndex(HighScoreRecord newRecord,int newHighScoreIndex,
	                                bool saveHighScore=true,
	                                bool reSortOldList=true){
		
		List<HighScoreRecord> searchList=GetModeHighScore(newRecord.gameMode);
		if(searchList==null){
			searchList=null;
			return -1;
		}
		
		if(newHighScoreIndex == -1 || newHighScoreIndex >= ConstDataConfigure.HighScoreRrecordCount){
			return -1;
		}
		
		if(reSortOldList){
			SortHighScore(ref searchList,HighScoreRecordSortOption.ByScore,HighScoreRecordSortDirection.Decrease);
		}
		
		if(newHighScoreIndex>= searchList.Count){
			searchList.Add(newRecord);
		}else{
			searchList.Insert(newHighScoreIndex,newRecord);
		}
		
		if(saveHighScore){
			SaveModeHighScore(newRecord.gameMode,searchList);
		}
		return newHighScoreIndex;
	}
	
	/// <summary>
	/// The comparison subtracts scores, so Decrease puts the highest first. Any option other than
	/// ByScore leaves the list untouched. List.Sort is not stable, so equal scores may swap places.
	/// </summary>
	public void SortHighScore(ref List<HighScoreRecord> records,
	                         HighScoreRecordSortOption sortType=HighScoreRecordSortOption.ByScore,
	                          HighScoreRecordSortDirection direction=HighScoreRecordSortDirection.Decrease){
		if(records==null){
			return ;
		}
		
		if(sortType == HighScoreRecordSortOption.ByScore){
			if(direction == HighScoreRecordSortDirection.Decrease){
				records.Sort(delegate(HighScoreRecord a, HighScoreRecord b) {
					return b.score -a.score;
				});
			}else{
				records.Sort(delegate(HighScoreRecord a, HighScoreRecord b) {
					return a.score - b.score;
				});
			}
		}
		
	}
	
	/// <summary>
	/// Keeps only the records of gameMode, sorts them highest first and writes at most
	/// HighScoreRrecordCount of them to slots 0 upward. It returns the filtered, sorted list, which
	/// is not trimmed to the limit; SaveAllHighScore assigns it back to the field.
	/// </summary>
	public List<HighScoreRecord> SaveModeHighScore(GameMode gameMode,List<HighScoreRecord> records){
		List<HighScoreRecord> searchList=new List<HighScoreRecord>();
		
		for(int i=0;i<records.Count;i++){
			if(records[i].gameMode ==gameMode){
				searchList.Add(records[i]);
			}
		}
		Debug.Log ("Save "+gameMode.ToString()+"High Score Lenght : "+searchList.Count);
		SortHighScore(ref searchList,HighScoreRecordSortOption.ByScore,HighScoreRecordSortDirection.Decrease);
		
		for(int i=0;i<ConstDataConfigure.HighScoreRrecordCount && i<searchList.Count;i++){
			PlayerPrefs.SetString(TrafficRacerPlayerPrefsKeys.HighScore(gameMode,i),searchList[i].ToString());
		}
		
		return searchList;
	}
	
	/// <summary>
	/// Reads slots from 0 upward and stops at the first slot whose parsed score is -1, so only a
	/// gap-free run from slot 0 is loaded.
	/// </summary>
	public List<HighScoreRecord> LoadModeHighScore(GameMode gameMode){
		List<HighScoreRecord> searchList=new List<HighScoreRecord>();
		HighScoreRecord tempRecord;
		for(int i=0;i< ConstDataConfigure.HighScoreRrecordCount;i++){
			tempRecord=HighScoreRecord.Parse(
				PlayerPrefs.GetString(TrafficRacerPlayerPrefsKeys.HighScore(gameMode,i),string.Empty));
			if(tempRecord.score!=-1){
				searchList.Add(tempRecord);
			}else{
				break;
			}
		}
		return searchList;
	}
	
	/// <summary>
	/// Saves each mode's list and replaces each field with the filtered, sorted result.
	/// </summary>
	public void SaveAllHighScore(){
		oneWayFourLaneHighScoreList=SaveModeHighScore(GameMode.OneWayFourLane,oneWayFourLaneHighScoreList);
		twoWayFourLaneHighScoreList=SaveModeHighScore(GameMode.TwoWayFourLane,twoWayFourLaneHighScoreList);
		challengeHighScoreList=SaveModeHighScore(GameMode.Challenge,challengeHighScoreList);
		timeTrialHighScoreList=SaveModeHighScore(GameMode.TimeTrial,timeTrialHighScoreList);
		timeAttackHighScoreList=SaveModeHighScore(GameMode.TimeAttack,timeAttackHighScoreList);
	}
	
	/// <summary>
	/// Loads each mode from its slots and then sorts it, so every list starts highest first.
	/// </summary>
	public void LoadAllHighScore(){
		oneWayFourLaneHighScoreList =LoadModeHighScore(GameMode.OneWayFourLane);
		twoWayFourLaneHighScoreList=LoadModeHighScore(GameMode.TwoWayFourLane);
		challengeHighScoreList=LoadModeHighScore(GameMode.Challenge);
		timeTrialHighScoreList=LoadModeHighScore(GameMode.TimeTrial);
		timeAttackHighScoreList=LoadModeHighScore(GameMode.TimeAttack);
		
		SortHighScore(ref oneWayFourLaneHighScoreList,HighScoreRecordSortOption.ByScore,HighScoreRecordSortDirection.Decrease);
		SortHighScore(ref twoWayFourLaneHighScoreList,HighScoreRecordSortOption.ByScore,HighScoreRecordSortDirection.Decrease);
		SortHighScore(ref challengeHighScoreList,HighScoreRecordSortOption.ByScore,HighScoreRecordSortDirection.Decrease);
		SortHighScore(ref timeTrialHighScoreList,HighScoreRecordSortOption.ByScore,HighScoreRecordSortDirection.Decrease);
		SortHighScore(ref timeAttackHighScoreList,HighScoreRecordSortOption.ByScore,HighScoreRecordSortDirection.Decrease);
	}
	
	/// <summary>
	/// All claimed achievement records are stored in one string key and parsed back through
	/// ConstDataConfigure.String2Array.
	/// </summary>
	public List<AchievementRecord> LoadHasGetAchievementRecord(){
		return ConstDataConfigure.String2Array(PlayerPrefs.GetString("HasGetAchievementRecrod",string.Empty));
	}
	
	/// <summary>
	/// Stores only records that are complete and already claimed. SaveNewAchievementRecord stores
	/// the complete but unclaimed ones, so the two keys split completed records by hasGetFlag.
	/// </summary>
	public void SaveHasGetAchievementRecord(ref List<AchievementRecord> hasGetAchievementRecord){

		List<AchievementRecord> temp =new List<AchievementRecord>();
		for(int i=0;i<hasGetAchievementRecord.Count;i++){
			if(hasGetAchievementRecord[i].completeFlag && hasGetAchievementRecord[i].hasGetFlag){
					temp.Add(hasGetAchievementRecord[i]);
			}
		}
		
		PlayerPrefs.SetString("HasGetAchievementRecrod",ConstDataConfigure.Array2String(temp));
	}
	
	
	public List<AchievementRecord> LoadNewAchievementRecord(){
		string tempStr=PlayerPrefs.GetString("NewAchievementRecrod",string.Empty);
		List<AchievementRecord> retList= ConstDataConfigure.String2Array(tempStr);
		Debug.Log ("LoadNewAchievementRecord Count:  "+retList.Count);
		return retList;
	}
	
	/// <summary>
	/// Stores only records that are complete and not yet claimed, the other half of the split made
	/// by SaveHasGetAchievementRecord.
	/// </summary>
	public void SaveNewAchievementRecord(ref List<AchievementRecord> newAchievementRecord){
		List<AchievementRecord> temp =new List<AchievementRecord>();
		for(int i=0;i<newAchievementRecord.Count;i++){
			if(newAchievementRecord[i].completeFlag && !newAchievementRecord[i].hasGetFlag){
				temp.Add(newAchievementRecord[i]);
			}
		}
		
		PlayerPrefs.SetString("NewAchievementRecrod",ConstDataConfigure.Array2String(temp));
	}
	
	
	/// <summary>
	/// A balance equal to the cost counts as enough.
	/// </summary>
	public bool EnoughCoins(int costCoins){
		if(gameCoins < costCoins){
			return false;
		}
		return true;
	}
	/// <summary>
	/// Walks backward so that RemoveAt does not skip the next entry. Unity's == null is true for
	/// destroyed objects, so displays from unloaded scenes are dropped. Called with no argument, it
	/// only prunes, which each broadcast method below does before looping.
	/// </summary>
	public void AddGameCoinControls(GameCoins targetGameCoinControl=null){
		for(int i= gameCoinControls.Count-1;i>=0;i--){
			if(gameCoinControls[i]==null){
				gameCoinControls.RemoveAt(i);
			}
		}
		if(!gameCoinControls.Contains(targetGameCoinControl) &&targetGameCoinControl!=null){
			gameCoinControls.Add(targetGameCoinControl);
		}
	}
	
	public void FreshGameCoins(){
		AddGameCoinControls();
		for(int i=0;i<gameCoinControls.Count;i++){
			gameCoinControls[i].FreshCoins(gameCoins);
		}
	}
	
	public void FlashGameCoinText(){
		AddGameCoinControls();
		for(int i=0;i<gameCoinControls.Count;i++){
			gameCoinControls[i].FlashCoinText();
		}
	}

	public void HideGameCoinAddButton(){
		AddGameCoinControls();
		for(int i=0;i<gameCoinControls.Count;i++){
			gameCoinControls[i].HideAddButton();
		}
	}
	public void HideGameCoinAddButtonWithoutTween(){
		AddGameCoinControls();
		for(int i=0;i<gameCoinControls.Count;i++){
			gameCoinControls[i].HideAddButtonWithoutTween();
		}
	}

	public void ShowGameCoinAddButton(){
		AddGameCoinControls();
		for(int i=0;i<gameCoinControls.Count;i++){
			gameCoinControls[i].ShowAddButton();
		}
	}

	/// <summary>
	/// Turns the add-coin button component on or off on every registered display.
	/// </summary>
	public void SetGameCoinButtonEnable(bool enableFlag){
		AddGameCoinControls();
		for(int i=0;i<gameCoinControls.Count;i++){
			gameCoinControls[i].addCoinButton.enabled=enableFlag;
		}
	}
	
	/// <summary>
	/// Leaves the balance untouched when it is short; otherwise deducts, refreshes displays, plays
	/// the sound and saves. For example, with a balance of 100, a cost of 100 leaves 0 and returns
	/// true, while 101 returns false.
	/// </summary>
	public bool PayCoins(int costCoins,bool saveDataFlag=true,bool playCoinSound=true){
		if(gameCoins < costCoins){
			return false;
		}
		gameCoins -= costCoins;
		
		FreshGameCoins();
		
		if(playCoinSound){
			PlaySound("PayCoins");
		}
		
		if(saveDataFlag){
			SaveData();
		}
		return true;
	}
	
	/// <summary>
	/// Refuses a purchase only when the buy cap is on and the result would exceed MaxCoinsCount;
	/// reaching the maximum exactly is allowed.
	/// </summary>
	public bool CanBuyCoins(int coinCount){
		if(ConstDataConfigure.MaxCoinsCountBuyCut && gameCoins+coinCount > ConstDataConfigure.MaxCoinsCount){
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// The sound plays before any checks. The cap applies when the gain cap is on and the gain is
	/// either not a purchase or the buy cap is also on. Under the cap, a sum within the max is
	/// added in full; otherwise a balance below the max is raised to the max, and a balance already
	/// at or above it is left unchanged. For example, with a max of 1000, 950 plus 100 becomes
	/// 1000. The method always returns true.
	/// </summary>
	public bool GainCoins(int gainCoinsCount,bool saveDataFlag=true,
	                      bool buyCoinFlag=false,
	                     	bool playCoinSound=true){
		if(playCoinSound){
			PlaySound("GainCoins");
		}
		
		if(ConstDataConfigure.MaxCoinsCountGainCut && 
		   (!buyCoinFlag || ConstDataConfigure.MaxCoinsCountBuyCut)){
			
			if(gameCoins+gainCoinsCount <= ConstDataConfigure.MaxCoinsCount){
				gameCoins += gainCoinsCount;
			}else if(gameCoins < ConstDataConfigure.MaxCoinsCount){
				gameCoins = ConstDataConfigure.MaxCoinsCount;
			}
		}else{
			gameCoins += gainCoinsCount;
		}
		
		FreshGameCoins();
		
		if(saveDataFlag){
			SaveData();
		}
		return true;
	}
	
	/// <summary>
	/// Stores the control type globally and forwards it to the play menu only when a
	/// GameControlCenter exists.
	/// </summary>
	public void SetControlType(ControlType controlTypeValue){
		ConstDataConfigure.currentControlType=controlTypeValue;
		
		if(GameControlCenter.Singleton()!=null){
			GameControlCenter.Singleton().gamePlaymenu.SetControlType(controlTypeValue);
		}
		
	}
	
	public void Quit(){
		Application.Quit();
	}
	
	public void LoadCoverScene(){
		LoadScene("Cover",LoadingType.Normal);
	}

	/// <summary>
	/// On first launch the "StartEngine" key is absent, so the count is -1. The garage is then
	/// skipped and a race starts with racer 0, one-way mode, desert and day. LoadPlayGameCount also
	/// sets playCount, which is how LoadRacingScene sees the first run.
	/// </summary>
	public void LoadGarageScene(){
		if(LoadPlayGameCount()<0){//first time
			currentRacerIndex = 0;
			SetGameMode(GameMode.OneWayFourLane,RoadType.Unidirection);
			SetEnvironment(SceneType.Desert,TimeType.Day);
			LoadRacingScene();
		}else{
			LoadScene("Garage",LoadingType.Async);
		}
	}
	
	public void LoadModesSelectScene(){
		LoadScene("ModesSelect",LoadingType.Normal);
	}
	
	public void SetGameMode(GameMode targetGameMode,RoadType targetRoadType){
		currentGameMode = targetGameMode;
		currentRoadType = targetRoadType;
	}
	
	public void LoadEnvironmentSelectScene(){
		LoadScene("EnvironmentSelect",LoadingType.Normal);
	}
	
	
	public void SetEnvironment(SceneType sceneType,TimeType timeType){
		currentSceneType=sceneType;
		currentTimeType=timeType;
	}
	
	/// <summary>
	/// While playCount is negative it is incremented and saved, so -1 becomes 0 and later garage
	/// loads take the normal path. Both branches load the scene name from TrafficRacerSceneNames
	/// for the current settings.
	/// </summary>
	public void LoadRacingScene(){
		if(playCount<0){//first time
			IncreasePlayGameCount();
			LoadScene(TrafficRacerSceneNames.racingSceneName(this),LoadingType.Async);
		}else{
			LoadScene(TrafficRacerSceneNames.racingSceneName(this),LoadingType.Async);
		}
	}
	
	/// <summary>
	/// Sets the environment first so that the scene name is chosen from the new values.
	/// </summary>
	public void LoadRacingScene(SceneType sceneType,TimeType timeType){
		SetEnvironment(sceneType, timeType);
	
		LoadRacingScene();
	}
	
	/// <summary>
	/// Detaching from any parent keeps this a root object, which DontDestroyOnLoad needs. The
	/// method saves, resets timeScale so a paused game does not stall loading, hands the target to
	/// a new Loading prefab and fades music to the lower of loadingMusicValue and the user volume.
	/// For example, 0.3 and 0.8 give 0.3, and a user volume of 0.2 stays 0.2, so loading never
	/// raises the music.
	/// </summary>
	private void LoadScene(string loadingTargetSceneValue,LoadingType loadingTypeValue){
		transform.parent=null;
		SaveData();
		
		Time.timeScale=1.0f;
		GameObject _prefab = (GameObject)Instantiate(Resources.Load("Prefabs/UI/Loading"));
		currentLoading = _prefab.GetComponent<Loading>();
		currentLoading.LoadScene(loadingTargetSceneValue,loadingTypeValue);
		currentLoading.dataConfigure=this;
		FadeBgMusic(Mathf.Min(loadingMusicValue,ConstDataConfigure.musicValue));
	}
	
	/// <summary>
	/// Checks only the sign: returns false for a negative price and true otherwise, with no other
	/// effect.
	/// </summary>
	public bool PayMoney(float price){
		if(price <0){
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// The unused tk2dUIItem parameter lets this serve as an Action&lt;tk2dUIItem&gt; dialog
	/// callback. The store is built once, its coin display is set up on creation, and it is reused
	/// after that.
	/// </summary>
	public void ShowStore(tk2dUIItem evt = null){
		Debug.Log ("Show Store");
		if(storeMenu == null){
			storeMenu=((GameObject) Instantiate(Resources.Load("Prefabs/UI/Store"))).GetComponent<Store>();
			storeMenu.InitGameCoinControl();
		}
		storeMenu.Show();
	}
	
	/// <summary>
	/// Opens a dialog whose confirm action opens the store; the optional cancel action is passed
	/// through unchanged.
	/// </summary>
	public void ShowNoEnoughCoins(Action<tk2dUIItem> cancelAction=null){
		Dialog.ShowDialog( "Not Enough Coins!\nDo you want to buy Some?",
		                 	new Action<tk2dUIItem>( ShowStore ),
		                 	null,
		                  	null,
		                  cancelAction
		                 	);
	}
	
	/// <summary>
	/// Builds the panel once, then forwards the index; the default of -1 matches the value
	/// NewModeHighScoreIndex returns when a score earns no place.
	/// </summary>
	public void ShowHighScore(GameMode targetGameMode,int newRecordIndex=-1){
		if(highScore==null){
			highScore=((GameObject) Instantiate(Resources.Load("Prefabs/UI/HighScore"))).GetComponent<HighScore>();
			highScore.Init(this);
		}
		
		highScore.Show(targetGameMode,newRecordIndex);
	}
	
	public void HideHighScore(){
		if(highScore==null){
			return ;
		}
		
		highScore.Hide();
	}
	
	/// <summary>
	/// Returns -1 when "StartEngine" is absent and stores the result in playCount as a side effect.
	/// </summary>
	public int LoadPlayGameCount(){
		playCount=-1;
		playCount = PlayerPrefs.GetInt("StartEngine",playCount);
		return playCount;
	}

	/// <summary>
	/// Writes the new count to "StartEngine". When the achievement menu exists, it copies the count
	/// there and saves all achievement totals, which writes the same key again with the same value.
	/// </summary>
	public void IncreasePlayGameCount(){
		
		playCount++;
		PlayerPrefs.SetInt("StartEngine",playCount);
		
		if(achievementMenu!=null){
			achievementMenu.startEngine=playCount;
			SaveAchievement(ref achievementMenu);
		}

	}
	
	/// <summary>
	/// Reads the lifetime totals. startEngine comes from LoadPlayGameCount, so it shares the
	/// "StartEngine" key with the play count and is -1 when absent. Unlocked cars default to 1 and
	/// every other total defaults to 0.
	/// </summary>
	public void LoadAchievementData(ref Achievement achievement){
		achievement.startEngine=-1;
		achievement.startEngine=LoadPlayGameCount();
		achievement.totalUnlockCar=1;
		achievement.totalUnlockCar=PlayerPrefs.GetInt("TotalUnlockCar",achievement.totalUnlockCar);
		achievement.totalRivalDefeated=0;
		achievement.totalRivalDefeated=PlayerPrefs.GetInt("TotalRivalDefeated",achievement.totalRivalDefeated);
		
		achievement.totalScoresInONEWAY=PlayerPrefs.GetInt("TotalScoresInONEWAY",0);
		achievement.totalScoresInTWOWAY=PlayerPrefs.GetInt("TotalScoresInTWOWAY",0);
		achievement.totalScoresInCHALLENGE=PlayerPrefs.GetInt("TotalScoresInCHALLENGE",0);
		achievement.totalScoresInTIMETRIAL=PlayerPrefs.GetInt("TotalScoresInTIMETRIAL",0);
		achievement.totalScoresInTIMEATTACK=PlayerPrefs.GetInt("TotalScoresInTIMEATTACK",0);

		
		achievement.totalCountdownTimeLeft=PlayerPrefs.GetFloat("TotalCountdownTimeLeft",0f);
		achievement.totalDistance=PlayerPrefs.GetFloat("TotalDistance",0f);
		achievement.totalDrivingDistance=PlayerPrefs.GetFloat("TotalDrivingDistance",0f);
		achievement.totalDrivingTime=float.MaxValue;
		achievement.totalDrivingTime=PlayerPrefs.GetFloat("TotalDrivingTime",0f);
		
		achievement.totalOvertakes=PlayerPrefs.GetInt("TotalOvertakes",0);
		
		achievement.totalOppositeTime=PlayerPrefs.GetFloat("TotalOppositeTime",0f);
		achievement.totalOppositeOvertake=PlayerPrefs.GetInt("TotalOppositeOvertake",0);
		achievement.totalTopSpeedTime=PlayerPrefs.GetFloat("TotalTopSpeedTime",0f);
		

	}
	
	
	/// <summary>
	/// Writes each total under the key LoadAchievementData reads, including the shared
	/// "StartEngine" key.
	/// </summary>
	public void SaveAchievement(ref Achievement achievement){
		PlayerPrefs.SetInt("StartEngine",achievement.startEngine);
		PlayerPrefs.SetInt("TotalUnlockCar",achievement.totalUnlockCar);

		PlayerPrefs.SetInt("TotalRivalDefeated",achievement.totalRivalDefeated);
		
		PlayerPrefs.SetInt("TotalScoresInONEWAY",achievement.totalScoresInONEWAY);
		PlayerPrefs.SetInt("TotalScoresInTWOWAY",achievement.totalScoresInTWOWAY);
		PlayerPrefs.SetInt("TotalScoresInCHALLENGE",achievement.totalScoresInCHALLENGE);
		PlayerPrefs.SetInt("TotalScoresInTIMETRIAL",achievement.totalScoresInTIMETRIAL);
		PlayerPrefs.SetInt("TotalScoresInTIMEATTACK",achievement.totalScoresInTIMEATTACK);

		PlayerPrefs.SetFloat("TotalCountdownTimeLeft",achievement.totalCountdownTimeLeft);
		PlayerPrefs.SetFloat("TotalDistance",achievement.totalDistance);
		PlayerPrefs.SetFloat("TotalDrivingDistance",achievement.totalDrivingDistance);
		PlayerPrefs.SetFloat("TotalDrivingTime",achievement.totalDrivingTime);
		
		PlayerPrefs.SetInt("TotalOvertakes",achievement.totalOvertakes);
		
		PlayerPrefs.SetFloat("TotalOppositeTime",achievement.totalOppositeTime);
		PlayerPrefs.SetInt("TotalOppositeOvertake",achievement.totalOppositeOvertake);
		
		PlayerPrefs.SetFloat("TotalTopSpeedTime",achievement.totalTopSpeedTime);
	}
	

	/// <summary>
	/// Builds the menu the same way Start does if it is missing and the feature is on. If the
	/// feature is off and no menu exists, the method returns without showing anything.
	/// </summary>
	public void ShowAchievement(){
		if(achievementMenu==null  && ConstDataConfigure.ShowAchievement){
			achievementMenu=((GameObject) Instantiate(Resources.Load("Prefabs/UI/Achievement"))).GetComponent<Achievement>();
			DontDestroyOnLoad(achievementMenu.gameObject);
			LoadAchievementData(ref achievementMenu);
			achievementMenu.Init(this);
			achievementMenu.Hide(true);
		}
		if(achievementMenu==null){
			return ;
		}
		achievementMenu.Show();
	}
	
	public void HideAchievment(){
		if(achievementMenu==null){
			return ;
		}
		achievementMenu.Hide();
	}
	
	
	public void ShowGeneralLeaderBoard(){
		if(generalLeaderBoard==null){
			generalLeaderBoard=((GameObject) Instantiate(Resources.Load("Prefabs/UI/GeneralLeaderBoard"))).GetComponent<GeneralLeaderBoard>();
			generalLeaderBoard.dataConfigure=this;
			generalLeaderBoard.Init();
		}
		
		generalLeaderBoard.Show();
	}
	
	public void HideGeneralLeaderBoard(){
		if(generalLeaderBoard==null){
			return ;
		}
		
		generalLeaderBoard.Hide();
	}
	
	/// <summary>
	/// Does nothing once SaveRataGame has stored 1; otherwise it builds the rate menu once and
	/// shows it.
	/// </summary>
	public void ShowRateMenu(){
		
		
		if(!LoadShowRataGame()){
			return;
		}
		if(rateMenu==null){
			rateMenu=((GameObject) Instantiate(Resources.Load("Prefabs/UI/RateMenu"))).GetComponent<RateMenu>();
			rateMenu.dataConfigure=this;
			rateMenu.Init();

		}

		rateMenu.Show();
	}
	
	public void HideRateMenu(){
		
		if(rateMenu!=null){
			rateMenu.Hide();
		}
	}
	
	/// <summary>
	/// Stores 1 under "adsremoved" and logs.
	/// </summary>
	public void RemoveAds(){
		PlayerPrefs.SetInt ("adsremoved",1);
		Debug.Log("Remove Ads");
	}
	
	/// <summary>
	/// Opens a store search page through Application.OpenURL.
	/// </summary>
	public void MoreGames(){
		Debug.Log ("Show More Games");
		Application.OpenURL("market://search?q=pub:WelbeVel");
	}
	
	/// <summary>
	/// Opens the game's store page through Application.OpenURL.
	/// </summary>
	public void RateGame(){
		Debug.Log ("Rate Game");
		Application.OpenURL("market://details?id=com.vg.highwayracing");
	}
	
	public void ShowDailyBouns(){
		Debug.Log ("ShowDailyBouns");
	}
	
	public void ShowGameRateDialog(){
		Debug.Log ("ShowGameRateDialog");
	}
	
	/// <summary>
	/// The share and dialog methods only write to the log; the parameterless overloads pass a fixed
	/// message.
	/// </summary>
	public void ShareFaceBook(){
		ShareFaceBook("this game is good");
	}
	public void ShareFaceBook(string message){
		Debug.Log ("Share FaceBook : "+message);
	}
	
	public void ShareFaceBook(string message,Texture2D image){
		Debug.Log ("Share FaceBook : "+message+" : Images");
	}
	
	public void ShareTwitter(){
		ShareTwitter("this game is good");
	}
	
	public void ShareTwitter(string message){
		Debug.Log ("Share Twitter : "+message);
	}
	
	
	public void ShareTwitter(string message,Texture2D image){
		Debug.Log ("Share Twitter : "+message+" : Images");
	}
	
	/// <summary>
	/// Plays the sound at the global sound volume and changes the pitch only when it differs from
	/// 1.
	/// </summary>
	public AudioObject PlaySound(string id,float pitch=1){
		AudioObject audioObj=AudioController.Play(id,ConstDataConfigure.soundValue);
		if(pitch!=1){
			audioObj.audio.pitch = pitch;
		}
		return audioObj;
	}

	/// <summary>
	/// Only sets the target; Update carries out the fade in either direction.
	/// </summary>
	public void FadeBgMusic(float targetValue){
		fadeOutFlag=true;
		fadeOutValue = targetValue;
	}
	
	/// <summary>
	/// Stops the previously tracked track first, then starts the new one through AudioController.
	/// It also copies the returned clip into bgMusic and starts it there, so bgMusic is the source
	/// that PlayBgMusic and the fade in Update adjust later. The new ID is recorded for the next
	/// switch.
	/// </summary>
	public AudioObject PlayMusic(string id,float volume=1){
		if(currentBgMusicId.Length > 0){
			AudioController.Stop(currentBgMusicId);
		}
		AudioObject audioObj= AudioController.PlayMusic(id,volume);
		bgMusic.clip = audioObj.audio.clip;
		bgMusic.volume=volume;
		bgMusic.Play();
		bgMusic.loop=true;
		

		currentBgMusicId = audioObj.audioID;
		
		return audioObj;
	}
	
	/// <summary>
	/// Passes the ID straight to AudioController.Stop.
	/// </summary>
	public void StopSound(string id){
		AudioController.Stop(id);
	}
}
