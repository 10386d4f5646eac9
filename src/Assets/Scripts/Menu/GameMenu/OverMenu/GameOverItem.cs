/*
 * Builds the end-of-race results panel. Each statistic earns a coin award, the sum is credited to
 * the player, and the rows are animated in one after another. Show works out each row's coins,
 * passes the values to each GameOverItemDetail through Init, staggers their BeginTween calls, and
 * schedules EndShow to report back to the OverMenu after the last row finishes. SetWin decides
 * whether the lose title and the challenge notification appear, which changes whether Show waits
 * for a challenge tween before the rows start.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class GameOverItem : MonoBehaviour {

	public OverMenu gameOvermenu;
	
	public GameOverItemDetail distanceDetail;
	public float distanceValue;
	
	public GameOverItemDetail closeOverTakesDetail;
	public int closeOverTakesValue;
	
	public GameOverItemDetail keepHightSpeedDetail;
	public float keepHighSpeedTimes;
	
	public GameOverItemDetail oppositeDirectionDetail;
	public float oppositeDirectionTimes;
	
	public GameOverItemDetail fullHpDetail;
	public float fullHpTimes;
	
	public GameOverItemDetail rivalsDefeatedDetail;
	public float rivalsDefeatedCount;

	public float distanceCoinRatio = 1f;
	public float closeOverTakesCoinRatio = 1f;
	public float keepHightSpeedCoinRatio = 1f;
	public float oppositeDirectionCoinRatio = 1f;
	public float fullHpCoinRatio = 1f;
	public float rivalsDefeatedCoinRatio = 1f;
	public float totalCountDownTimeLeftCoinRatio = 1f;
	public float drivingTimeUsedCoinRatio = 1f;
	
	public GameOverItemDetail totalCountDownTimeLeftDetail;
	public float totalCountDownTimeLeftTime;
	
	public GameOverItemDetail drivingTimeUsedDetail;
	public float drivingTimeUsedTime;
	public float drivingTimeUsedLimit;
	public int drivingFullCoinAward;
	
	public float delayInterval = 0.5f;
	
	public GameOverItemDetail[] itemDetailList;
	
	public tk2dUIItem submitButton;
	public tk2dSprite submitButtonSprite;
	
	public GameOverItemDetail totalScoreDetail;
	public Transform totalScoreTransform;
	public tk2dTextMesh totalScoreValueText;
	public int currentScore;
	
	public GameOverItemDetail totalCoinDetail;
	public tk2dTextMesh totalCoinValue;
	int singleCoin;
	public int totalCoin;
	public int currentCoin;
	
	public tk2dSlicedSprite backdropSprite;
	public tk2dSprite loseTitleSprite;
	public tk2dSprite winTitleSprite;
	public tk2dTextMesh notificationTextmesh;
	
	public ChallengeGameWin challengeWinMenu;
	
	public float notificationDuration;
	public float notificationTweenTime = 0.2f;
	
	public float tweenTime;
	
	int coinMultiplier = 1;

	void Start () {
		// The double-money PlayerPrefs flag doubles every row's coin award.
		if (PlayerPrefs.GetInt("doublemoneyy") == 1) { coinMultiplier = 2; }else{ coinMultiplier = 1; }
		SetWin(false);
		
		submitButton.OnClickUIItem += OnButtonClick;
		// The submit button starts at zero scale, so it is invisible until scaled up.
		submitButton.transform.localScale = Vector3.zero;
	}
	
	public void OnButtonClick(tk2dUIItem evt)
	{
		if ( evt == submitButton ){
			gameOvermenu.Submit(this);
		}
	}
	
	public void SetWin ( bool winFlag ) {
		if ( winFlag ) {
			loseTitleSprite.scale = Vector3.zero;
		} else {
			loseTitleSprite.scale = Vector3.one;
			// Clearing notificationTextmesh on a lost game makes Show take the backdrop path and
			// skip the challenge tween delay.
			if ( gameOvermenu.gameControlCenter.currentGameState == GameState.Over ){
				notificationTextmesh.scale = Vector3.zero;
				notificationTextmesh = null;
			}
			if ( challengeWinMenu != null ){
				challengeWinMenu.Hide();
			}
		}
	}
	
	public void Show ( float newDistanceValue,
	                   int newCloseOverTakesValue,
	                   float newKeepHighSpeedTimes,
	                   float newOppositeDirectionTimes,
	                   float newFullHpTimes,
	                   float newRivalsDefeatedCount,
	                   float newTotalCountDownTimeLeftTime,
	                   float newDrivingTimeUsedTime){
		totalCoin = 0;
		
		// Every row uses coins = floor(value × ratio) × multiplier, and a row with no detail
		// assigned adds nothing. For example, distance 1234.7 with ratio 0.1 and doubling gives
		// floor(123.47) = 123, then 246. The distance is displayed divided by 1000, as 1.2347.
		if ( distanceDetail != null ){
			distanceValue = newDistanceValue;
			singleCoin = Mathf.FloorToInt (distanceValue * distanceCoinRatio) * coinMultiplier;
			
			totalCoin += singleCoin;
			distanceDetail.Init(  distanceValue / 1000, singleCoin);
		}
		
		if ( closeOverTakesDetail != null ){
			closeOverTakesValue = newCloseOverTakesValue;
			singleCoin = Mathf.FloorToInt(closeOverTakesValue * closeOverTakesCoinRatio) * coinMultiplier;
			
			totalCoin += singleCoin;
			closeOverTakesDetail.Init(  closeOverTakesValue, singleCoin);
		}
		
		if ( keepHightSpeedDetail != null ){
			// This replaces the ratio set in the inspector with one derived from the player car's
			// top engine speed.
			keepHightSpeedCoinRatio = ConstDataConfigure.TopSpeedCoinAwardRatio( gameOvermenu.gameControlCenter.playerCar.performance.engineMaxSpeed );
			keepHighSpeedTimes = newKeepHighSpeedTimes;
			singleCoin = Mathf.FloorToInt(keepHighSpeedTimes * keepHightSpeedCoinRatio) * coinMultiplier;
			
			totalCoin += singleCoin;
			keepHightSpeedDetail.Init(  keepHighSpeedTimes, singleCoin);
		}
		
		if ( oppositeDirectionDetail != null ){
			oppositeDirectionTimes = newOppositeDirectionTimes;
			singleCoin = Mathf.FloorToInt (oppositeDirectionTimes * oppositeDirectionCoinRatio) * coinMultiplier;
			
			totalCoin += singleCoin;
			oppositeDirectionDetail.Init(  oppositeDirectionTimes, singleCoin);
		}
		
		if ( fullHpDetail != null ){
			fullHpTimes = newFullHpTimes;
			singleCoin = Mathf.FloorToInt ( fullHpTimes * fullHpCoinRatio ) * coinMultiplier;
			
			totalCoin += singleCoin;
			fullHpDetail.Init(  fullHpTimes, singleCoin);
		}
		
		if ( rivalsDefeatedDetail != null ){
			rivalsDefeatedCount = newRivalsDefeatedCount;
			singleCoin = Mathf.FloorToInt ( rivalsDefeatedCount * rivalsDefeatedCoinRatio ) * coinMultiplier;
			
			totalCoin += singleCoin;
			rivalsDefeatedDetail.Init(  rivalsDefeatedCount, singleCoin);
		}
		
		if ( totalCountDownTimeLeftDetail != null ){
			totalCountDownTimeLeftTime = newTotalCountDownTimeLeftTime;
			singleCoin = Mathf.FloorToInt(totalCountDownTimeLeftTime * totalCountDownTimeLeftCoinRatio) * coinMultiplier;

			totalCoin += singleCoin;
			totalCountDownTimeLeftDetail.Init( totalCountDownTimeLeftTime, singleCoin);
		}
		
		if ( drivingTimeUsedDetail != null ){
			drivingTimeUsedTime = newDrivingTimeUsedTime;
			// The row pays the full award while time used is within the limit. Past the limit, the
			// overrun is charged at the ratio and a negative result becomes zero: award 100, limit
			// 60, used 75, ratio 2 and no doubling give 100 − 15×2 = 70.
			singleCoin = drivingFullCoinAward  * coinMultiplier;
			
			if ( drivingTimeUsedTime > drivingTimeUsedLimit )
			{
				singleCoin = Mathf.FloorToInt(
					drivingFullCoinAward - (drivingTimeUsedTime - drivingTimeUsedLimit) * drivingTimeUsedCoinRatio) * coinMultiplier;
				if ( singleCoin < 0 ){
					singleCoin = 0;
				}
			}
			
			totalCoin += singleCoin;
			drivingTimeUsedDetail.Init(  drivingTimeUsedTime, singleCoin);
		}
		
		// Only when both a notification and a challenge menu exist does the challenge tween play
		// first and push back every row's start. Otherwise the backdrop is shown and both
		// notification delays are zero.
		if ( notificationTextmesh != null
		    && challengeWinMenu != null )
		{
			// Show notifications
			challengeWinMenu.ShowTween();
			notificationDuration = challengeWinMenu.GetTotalTweenTime();
		} else {
			backdropSprite.scale = Vector3.one;
			notificationDuration = 0;
			notificationTweenTime = 0;
		}
		// The coin total row carries no value of its own, and the score row awards no coins.
		totalCoinDetail.Init( 0 , totalCoin);
		totalScoreDetail.Init( gameOvermenu.gameControlCenter.gamePlaymenu.totalScore , 0);
		
		List<GameOverItemDetail> detailList = new List<GameOverItemDetail>();
		for ( int i = 0; i < itemDetailList.Length; i++ ){
			detailList.Add(itemDetailList[i]);
		}
		detailList.Add(totalCoinDetail);
		detailList.Add(totalScoreDetail);
		
		gameObject.SetActive( true );
		for ( int i = 0; i < detailList.Count; i++ ){
			detailList[i].gameControlCenter = gameOvermenu.gameControlCenter;
			// Row i starts after i × delayInterval plus the notification and menu times. With
			// delayInterval 0.5, no notification and menuTweenTime 0.3, five rows start at 0.3,
			// 0.8, 1.3, 1.8 and 2.3 s.
			detailList[i].BeginTween( i * delayInterval + notificationDuration + gameOvermenu.menuTweenTime );
		}
		// A zero-length tween of totalCoin to its own value works as a timer. Its delay is the
		// last row's start plus notificationTweenTime plus that row's count-up time, so with a
		// 0.75 s count-up and the numbers above, EndShow fires at 3.05 s.
		HOTween.To( this, 0, new TweenParms()
		           .Prop( "totalCoin", totalCoin)
		           .UpdateType(UpdateType.TimeScaleIndependentUpdate)
		           .Delay( (detailList.Count - 1) * delayInterval + notificationDuration + notificationTweenTime + detailList[detailList.Count - 1].GetTweenTime() + gameOvermenu.menuTweenTime )
		           .OnComplete( EndShow )
		           );
		
		// Coins are credited as soon as Show runs, not when the animation ends.
		gameOvermenu.gameControlCenter.dataConfigure.GainCoins( totalCoin, true, false, false );
	}
	
	public float ResetItemDetailsPosition ( float offset = -1 ) {
		// Needs at least one entry in itemDetailList.
		Vector3 currentPosition = itemDetailList[0].transform.position;
		// The int cast truncates y toward zero at three decimals, so 1.23456 becomes 1.234.
		currentPosition.y = (int) ( currentPosition.y * 1000) / 1000f;
		Vector3 finalPosition = currentPosition;
		
		// A negative offset spreads the rows evenly from the first row toward the score. With the
		// first row at y 2, the score at −1 and 4 rows, the offset is 0.75 and the rows land at 2,
		// 1.25, 0.5 and −0.25.
		if ( offset < 0 ){
			offset = itemDetailList[0].transform.position.y - totalScoreTransform.position.y;
			offset /= itemDetailList.Length;
		}
		
		for ( int i = 0 ; i < itemDetailList.Length; i ++ ){
			finalPosition.y = currentPosition.y - ( offset ) * i;
			finalPosition.y = (int) ( finalPosition.y * 1000) / 1000f;
			itemDetailList[i].transform.position = finalPosition ;
		}
		
		// Returns the offset used, so a caller can repeat the same spacing.
		return offset;
	}
	
	public void EndShow () {
		gameOvermenu.EndShowDetails( this );
	}
	
}
