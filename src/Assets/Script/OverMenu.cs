/*
 * Runs the end-of-run screen in two stages. Show flattens the panel, hides the buttons and starts
 * a delay; Update counts that delay down and then calls ShowMenu, which unfolds the panel, adds
 * the run's stats to the achievement totals and passes them to the game-over item for the current
 * mode. EndShowDetails, given that item, checks for a new high score, plays the record animation
 * and slides the buttons back in. Every tween uses time-scale independent updates because Show
 * later sets Time.timeScale to zero. The inShowing and inShowingMenu flags keep Show and ShowMenu
 * from running twice per run.
 */
using UnityEngine;
using Holoville.HOTween;


public class OverMenu:PropertyAccessor {
	public GameControlCenter gameControlCenter;
	PlayingMenu gamePlaymenu;

	public AchievementButton achievementButton;

	public tk2dUIItem garageButton;
	/// <summary>
	/// Each button's scene-layout position, captured in Start. ToggleButton moves the buttons away
	/// from these positions and tweens them back, so Start must run before Show.
	/// </summary>
	Vector3 garageButtonShowPosition;

	public tk2dUIItem moreGamesButton;
	Vector3 moreGamesButtonShowPosition;
	
	public tk2dUIItem removeAdsButton;
	Vector3 removeAdsButtonShowPosition;

	public tk2dUIItem restartButton;
	Vector3 restartButtonShowPosition;

	/// <summary>
	/// Added to every show position to park the buttons off screen while the details animate.
	/// </summary>
	public Vector3 hideOffset;
	public Color buttonDisableColor;

	public bool zoomSubmitButtonScale;
	public tk2dSprite newRecordSprite;
	public float recordSpriteTweenScale;

	public float menuTweenTime = 0.2f;
	public float buttonTweenTime = 1f;
	public bool changleSubmitButtonColor = true;
	public float recordSpriteTweenTime = 0.2f;
	public float recordSpriteTweenLoopScaleTime = 0.5f;

	/// <summary>
	/// True from the moment Show runs. Starting it as true lets the Hide call in Start actually
	/// collapse the panel.
	/// </summary>
	public bool inShowing = true;
	/// <summary>
	/// True once ShowMenu has run. Together with inShowing it gates the countdown in Update.
	/// </summary>
	public bool inShowingMenu = true;
	/// <summary>
	/// Seconds left before ShowMenu fires. Show lengthens it for the four-lane modes, and Update
	/// consumes it.
	/// </summary>
	public float showIngMenuDelayTime = 2f;
	public float engineDamageShowingDelayTime = 2f;

	/// <summary>
	/// Passed unchanged to the submit menu and the high-score view; this class only reads it.
	/// </summary>
	public int newRecordIndex = -1;

	/// <summary>
	/// Indexed by the integer value of GameMode, so the entries must be ordered to match the enum.
	/// </summary>
	public GameOverItem[] gameOverItemList; 

	public bool challengeResultFlag;

	void Start () {
		newRecordSprite.scale = Vector3.zero;
		inShowing = true;
		// Hide runs before the positions are read; it only changes this object's scale, so the
		// recorded button positions are unaffected.
		Hide();

		garageButton.OnClickUIItem += OnButtonClick;
		moreGamesButton.OnClickUIItem += OnButtonClick;
		removeAdsButton.OnClickUIItem += OnButtonClick;
		restartButton.OnClickUIItem += OnButtonClick;

		garageButtonShowPosition = garageButton.transform.localPosition;
		moreGamesButtonShowPosition = moreGamesButton.transform.localPosition;
		removeAdsButtonShowPosition = removeAdsButton.transform.localPosition;
		restartButtonShowPosition = restartButton.transform.localPosition;
	}

	/// <summary>
	/// Uses unscaled delta time so the countdown keeps running after TimeScaleToZero freezes the
	/// game. For example, with a delay of 2 it reaches 0 after about two real seconds, then
	/// ShowMenu runs once.
	/// </summary>
	void Update(){
		if(inShowing){
		if(!inShowingMenu){
			if(showIngMenuDelayTime > 0){
				showIngMenuDelayTime -= Time.unscaledDeltaTime;
				if(showIngMenuDelayTime <= 0){
					ShowMenu();
				}
			}
		}
		}
	}
	/// <summary>
	/// Only acts when currently showing. It clears both flags so the next Show starts a fresh
	/// cycle.
	/// </summary>
	public void Hide(){
		if(inShowing){
			inShowing = false;
		inShowingMenu = false; 
		MyTransform.localScale = Vector3.zero;
		}
	}

	void TimeScaleToZero(){
		Time.timeScale=0;
	}

	public void Show(){
		// Both counters persist across sessions. On the third Show after a reset, "shownextadd"
		// goes from 2 to 3, which is greater than 2, so it is reset to 0 and an ad is shown,
		// unless "adsremoved" is 1.
		PlayerPrefs.SetInt("shownextratebox",PlayerPrefs.GetInt("shownextratebox")+1);
		PlayerPrefs.SetInt("shownextadd",PlayerPrefs.GetInt("shownextadd")+1);
		if(PlayerPrefs.GetInt("shownextadd")>2&&PlayerPrefs.GetInt("adsremoved")!=1){
			PlayerPrefs.SetInt("shownextadd",0);
			showad.showadnow();
		}
		// Refreshed on every call, even when the panel is already showing.
		achievementButton.Fresh();
		if(!inShowing){
		inShowing = true;
		
		if(gameControlCenter.dataConfigure.currentGameMode == GameMode.OneWayFourLane || gameControlCenter.dataConfigure.currentGameMode == GameMode.TwoWayFourLane){
			// With both delays at their default of 2, the menu appears after 4 seconds in these
			// modes instead of 2.
			showIngMenuDelayTime += engineDamageShowingDelayTime;
		}

		ToggleButton(false,0);

		gameControlCenter.GameBestScore();

		// Invoke counts scaled time, so the game freezes about one second after the menu is due to
		// appear.
		Invoke("TimeScaleToZero",showIngMenuDelayTime + 1f);
		for(int i = 0 ; i < gameOverItemList.Length ; i ++){
			gameOverItemList[i].gameObject.SetActive(false);
		}
		// Zero height hides the panel, and ShowMenu tweens the scale to one so the panel unfolds
		// vertically.
		MyTransform.localScale = new Vector3(1,0,1);
		}
	}
	public void ShowMenu(){
		if(!inShowingMenu){
		gamePlaymenu = gameControlCenter.gamePlaymenu;
		// Removes any running scale tween before starting the unfold, so the two cannot fight over
		// localScale.
		HOTween.Kill(MyTransform);
		HOTween.To(MyTransform,menuTweenTime,new TweenParms().Prop("localScale",Vector3.one).UpdateType(UpdateType.TimeScaleIndependentUpdate));

		// The mode's enum value selects which game-over item shows the results.
		int tempIndex = (int)gameControlCenter.dataConfigure.currentGameMode;
		if(gameControlCenter.dataConfigure.currentGameMode == GameMode.Challenge){
			gameOverItemList[tempIndex].SetWin(challengeResultFlag);
		}
		
		#region achievement
		if(ConstDataConfigure.ShowAchievement && gameControlCenter.dataConfigure.achievementMenu != null){
			gameControlCenter.dataConfigure.achievementMenu.startEngine ++;
			gameControlCenter.dataConfigure.achievementMenu.DetectNewAchievement(AchievementType.StartEngine,1f);
			// ZPosition is divided by 1000 before it is added to the running distance total.
			gameControlCenter.dataConfigure.achievementMenu.totalDistance += gameControlCenter.playerCar.ZPosition/1000;
			gameControlCenter.dataConfigure.achievementMenu.DetectNewAchievement(AchievementType.TotalDistance,gameControlCenter.dataConfigure.achievementMenu.totalDistance);
			gameControlCenter.dataConfigure.achievementMenu.totalOvertakes += gameControlCenter.gamePlaymenu.totalCloseOvertakesCount;
			gameControlCenter.dataConfigure.achievementMenu.DetectNewAchievement(AchievementType.TotalOvertakes,gameControlCenter.dataConfigure.achievementMenu.totalOvertakes);
			gameControlCenter.dataConfigure.achievementMenu.totalOppositeTime += gameControlCenter.gamePlaymenu.totalOpposingLaneTime; 
			gameControlCenter.dataConfigure.achievementMenu.DetectNewAchievement(AchievementType.TotalOppositeTime,gameControlCenter.dataConfigure.achievementMenu.totalOppositeTime);
			gameControlCenter.dataConfigure.achievementMenu.totalOppositeOvertake += gameControlCenter.gamePlaymenu.opposingLaneCloseOvertakesCount;
			gameControlCenter.dataConfigure.achievementMenu.DetectNewAchievement(AchievementType.TotalOppositeOvertake,gameControlCenter.dataConfigure.achievementMenu.totalOppositeOvertake);
			gameControlCenter.dataConfigure.achievementMenu.totalTopSpeedTime += gameControlCenter.gamePlaymenu.totalHighSpeedTime;
			gameControlCenter.dataConfigure.achievementMenu.DetectNewAchievement(AchievementType.TotalTopSpeedTime,gameControlCenter.dataConfigure.achievementMenu.totalTopSpeedTime);
			if(gameControlCenter.dataConfigure.currentGameMode == GameMode.OneWayFourLane){
				gameControlCenter.dataConfigure.achievementMenu.totalScoresInONEWAY += (int)gameControlCenter.gamePlaymenu.totalScore;
				gameControlCenter.dataConfigure.achievementMenu.DetectNewAchievement(AchievementType.TotalScoresInONEWAY,gameControlCenter.dataConfigure.achievementMenu.totalScoresInONEWAY);
			}else if(gameControlCenter.dataConfigure.currentGameMode == GameMode.TwoWayFourLane){
				gameControlCenter.dataConfigure.achievementMenu.totalScoresInTWOWAY += (int)gameControlCenter.gamePlaymenu.totalScore;
				gameControlCenter.dataConfigure.achievementMenu.DetectNewAchievement(AchievementType.TotalScoresInTWOWAY,gameControlCenter.dataConfigure.achievementMenu.totalScoresInTWOWAY);
			}

			if(gameControlCenter.dataConfigure.currentGameMode == GameMode.Challenge){
				gameControlCenter.dataConfigure.achievementMenu.totalScoresInCHALLENGE += (int)gameControlCenter.gamePlaymenu.totalScore;
				gameControlCenter.dataConfigure.achievementMenu.DetectNewAchievement(AchievementType.TotalScoresInCHALLENGE,gameControlCenter.dataConfigure.achievementMenu.totalScoresInCHALLENGE);

				gameControlCenter.dataConfigure.achievementMenu.totalCountdownTimeLeft += gameControlCenter.gamePlaymenu.challengeCountTimeTotalLeft;
				gameControlCenter.dataConfigure.achievementMenu.DetectNewAchievement(AchievementType.TotalCountdownTimeLeft,gameControlCenter.dataConfigure.achievementMenu.totalCountdownTimeLeft);
				
			}
			if(gameControlCenter.dataConfigure.currentGameMode == GameMode.TimeTrial){
				gameControlCenter.dataConfigure.achievementMenu.totalScoresInTIMETRIAL += (int)gameControlCenter.gamePlaymenu.totalScore;
				gameControlCenter.dataConfigure.achievementMenu.DetectNewAchievement(AchievementType.TotalScoresInTIMETRIAL,gameControlCenter.dataConfigure.achievementMenu.totalScoresInTIMETRIAL);

				gameControlCenter.dataConfigure.achievementMenu.totalDrivingDistance += gameControlCenter.playerCar.ZPosition/1000;
				gameControlCenter.dataConfigure.achievementMenu.DetectNewAchievement(AchievementType.TotalDrivingDistance,gameControlCenter.dataConfigure.achievementMenu.totalDrivingDistance);
			}
			
			if(gameControlCenter.dataConfigure.currentGameMode == GameMode.TimeAttack){
				gameControlCenter.dataConfigure.achievementMenu.totalScoresInTIMEATTACK += (int)gameControlCenter.gamePlaymenu.totalScore;
				gameControlCenter.dataConfigure.achievementMenu.DetectNewAchievement(AchievementType.TotalScoresInTIMEATTACK,gameControlCenter.dataConfigure.achievementMenu.totalScoresInTIMEATTACK);

				// Unlike the other totals, this one keeps the smallest time seen. It is replaced
				// only when this run's driving time is lower.
				if(gameControlCenter.dataConfigure.achievementMenu.totalDrivingTime > gameControlCenter.gamePlaymenu.totalDrivingTime){
					gameControlCenter.dataConfigure.achievementMenu.totalDrivingTime = gameControlCenter.gamePlaymenu.totalDrivingTime;
				}
				gameControlCenter.dataConfigure.achievementMenu.DetectNewAchievement(AchievementType.DrivingTime,gameControlCenter.dataConfigure.achievementMenu.totalDrivingTime);
				
			}

			// Saves the totals once, after every counter for this run has been updated.
			gameControlCenter.dataConfigure.SaveAchievement(ref  gameControlCenter.dataConfigure.achievementMenu);

		}
		#endregion

		gameOverItemList[tempIndex].Show(

			gameControlCenter.playerCar.ZPosition,
			gamePlaymenu.totalCloseOvertakesCount,
			gamePlaymenu.totalHighSpeedTime,
			gamePlaymenu.totalOpposingLaneTime,
			gamePlaymenu.totalFullHpTime,
			gameControlCenter.npcFactory.currentChallengeNpcIndex,
			gamePlaymenu.challengeCountTimeTotalLeft,
			gamePlaymenu.timeAttackTimeUsed
			);

		 

		// Set last, so a second ShowMenu call has no effect until Hide clears the flag.
		inShowingMenu = true;}
	}

	public void EndShowDetails(GameOverItem item){

		// The key joins "hsmode" with the mode and time type as text. The score is truncated to
		// int first, so 1234.7 is compared as 1234, and a tie is not counted as a new record.
		if((int)gameControlCenter.gamePlaymenu.totalScore > PlayerPrefs.GetInt("hsmode" + gameControlCenter.dataConfigure.currentGameMode + gameControlCenter.dataConfigure.currentTimeType)){
			PlayerPrefs.SetInt("hsmode" + gameControlCenter.dataConfigure.currentGameMode + gameControlCenter.dataConfigure.currentTimeType,(int)gameControlCenter.gamePlaymenu.totalScore);
		 	TweenNewRecord(item);

			// On a new record, the buttons wait until the record sprite has finished growing.
			ToggleButton(true,recordSpriteTweenTime);

			HOTween.To(transform,0,new TweenParms().Prop("localScale",transform.localScale).UpdateType(UpdateType.TimeScaleIndependentUpdate).Delay(recordSpriteTweenTime + buttonTweenTime));

			gameControlCenter.dataConfigure.IncreaseNewReocrdCount();

		}else{
			// Without a record, the buttons slide in at once.
			ToggleButton(true,0);

		}
	}

	public void TweenNewRecord(GameOverItem item){
		// Grows the record sprite from the zero scale set in Start.
		HOTween.To(newRecordSprite,recordSpriteTweenTime,new TweenParms().Prop("scale",Vector3.one).UpdateType(UpdateType.TimeScaleIndependentUpdate));

			// A zero-length tween of the scale to its own value works as a timer: after
			// recordSpriteTweenTime it starts the pulsing loop.
			HOTween.To(transform,0,new TweenParms().Prop("localScale",transform.localScale).UpdateType(UpdateType.TimeScaleIndependentUpdate).Delay(recordSpriteTweenTime).OnComplete(TweenNewRecordLoop));
	}

	public void TweenNewRecordLoop(){
		HOTween.Kill(newRecordSprite);
			newRecordSprite.scale = Vector3.one;
			// Loops of -1 with Yoyo make the sprite pulse between scale 1 and
			// recordSpriteTweenScale until the tween is killed.
			HOTween.To(newRecordSprite,recordSpriteTweenLoopScaleTime,new TweenParms().Prop("scale",Vector3.one * recordSpriteTweenScale).Loops(-1,LoopType.Yoyo).UpdateType(UpdateType.TimeScaleIndependentUpdate));
	}

	public void ToggleButton(bool flag ,float delayTime){
		if(flag){
			HOTween.To(garageButton.transform,buttonTweenTime,new TweenParms().Prop("localPosition",garageButtonShowPosition).Delay(delayTime).UpdateType(UpdateType.TimeScaleIndependentUpdate));
			HOTween.To(moreGamesButton.transform,buttonTweenTime,new TweenParms().Prop("localPosition",moreGamesButtonShowPosition).Delay(delayTime).UpdateType(UpdateType.TimeScaleIndependentUpdate));
			// When ads are removed, this button is not tweened back and stays at its hidden
			// position.
			if(PlayerPrefs.GetInt("adsremoved")!=1){HOTween.To(removeAdsButton.transform,buttonTweenTime,new TweenParms().Prop("localPosition",removeAdsButtonShowPosition).Delay(delayTime).UpdateType(UpdateType.TimeScaleIndependentUpdate));}
			HOTween.To(restartButton.transform,buttonTweenTime,new TweenParms().Prop("localPosition",restartButtonShowPosition).Delay(delayTime).UpdateType(UpdateType.TimeScaleIndependentUpdate));
			HOTween.To(achievementButton.transform,buttonTweenTime,new TweenParms().Prop("localScale",Vector3.one).Delay(delayTime).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		}else{
			garageButton.transform.localPosition = garageButtonShowPosition + hideOffset;
			moreGamesButton.transform.localPosition = moreGamesButtonShowPosition + hideOffset;
			// The remove-ads button is pushed a further 100 units left of the shared hidden
			// offset.
			removeAdsButton.transform.localPosition = removeAdsButtonShowPosition + hideOffset + new Vector3(-100, 0, 0);
			restartButton.transform.localPosition = restartButtonShowPosition + hideOffset;
		}
	}

	/// <summary>
	/// Matches the clicked item against each button by reference; any other item does nothing.
	/// </summary>
	public void OnButtonClick(tk2dUIItem evt){
		if(evt == garageButton){
			gameControlCenter.dataConfigure.LoadGarageScene();
		}else if(evt == moreGamesButton){
			gameControlCenter.dataConfigure.MoreGames();
		}else if(evt == removeAdsButton){
			gameControlCenter.dataConfigure.ShowStore(null);
		}else if(evt == restartButton){
			gameControlCenter.TryAgain();
		}
		
	}

	public void Submit(GameOverItem item){
		// Disabled first so the item cannot be submitted twice.
		item.submitButton.enabled = false;
		if(changleSubmitButtonColor){
			item.submitButtonSprite.color = buttonDisableColor;
		}
		if(zoomSubmitButtonScale){
			// Kills any tween already on the button so the shrink to zero is not overridden.
			HOTween.Kill(item.submitButton.transform);
			HOTween.To(item.submitButton.transform,buttonTweenTime,new TweenParms().Prop("localScale",Vector3.zero).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		}
		gameControlCenter.submitMenu.Show(newRecordIndex);
	}
	public void EndSubmit(){
	}

	public void ShowHighScore(){
		gameControlCenter.dataConfigure.ShowHighScore(gameControlCenter.dataConfigure.currentGameMode,newRecordIndex);
	}
	public void ShowRate(){
		gameControlCenter.dataConfigure.ShowRateMenu();
	}
}
