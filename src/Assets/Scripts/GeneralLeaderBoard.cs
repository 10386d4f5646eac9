/*
 * Shows a leaderboard that ranks players by their summed score across five game modes and slides
 * the panel in and out with HOTween. Show copies each mode's records from dataConfigure into local
 * lists, then FillItemDetails fills the rows one at a time. For each row it picks the player with
 * the highest total over the local lists, hands that player's record from each mode to the row,
 * and removes those records so the next row gets the next player. Because a fill shrinks the local
 * lists, InitHighScoreList must run before every fill, and Init must run once before the buttons
 * respond.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class GeneralLeaderBoard : MonoBehaviour
{
	public DataConfigure dataConfigure;

	/// <summary>
	/// Scratch list, rebuilt from the current mode lists by InitHighScoreList and again by every
	/// HighTotalScoreRecordName call.
	/// </summary>
	public List<HighScoreRecord> AllHighScoreList=new List<HighScoreRecord>();
	/// <summary>
	/// Per-mode working lists filled from dataConfigure; FillItemDetails removes records from them
	/// as rows are filled.
	/// </summary>
	public List<HighScoreRecord> oneWayFourLaneHighScoreList=new List< HighScoreRecord>();
	public List<HighScoreRecord> twoWayFourLaneHighScoreList=new List< HighScoreRecord>();
	public List<HighScoreRecord> challengeHighScoreList=new List< HighScoreRecord>();
	public List<HighScoreRecord> timeTrialHighScoreList=new List< HighScoreRecord>();
	public List<HighScoreRecord> timeAttackHighScoreList=new List< HighScoreRecord>();

	/// <summary>
	/// Distinct player names in first-seen order; on a tie in total score the name seen first wins.
	/// </summary>
	public List<string> playerNameList;

	public List<GeneralLeaderBoardItem> itemDetails;

	/// <summary>
	/// Must hold at least five entries, each one of the five modes: fewer throws an index error in
	/// HighTotalScoreRecordName, and any other mode makes GetModeHighScore return null, which
	/// AddRange rejects.
	/// </summary>
	public List<GameMode> sortOrder=new List<GameMode>();

	public tk2dSlicedSprite backdropMask;

	public Color InitColor;

	public Color tempColor;

	public Transform GeneralLeaderBoardTransform;

	public Vector3 hideLocalPosition;

	public Vector3 showLocalPosition;

	/// <summary>
	/// Start position the panel jumps to before each show tween.
	/// </summary>
	public Vector3 showInitLocalPosition;
    
	public float colorTwwenTime=0.3f;
	public float tweenTime;

	public float buttonTweenTime=0.3f;
	public tk2dUIItem backButton;
	public tk2dUIItem moreGamesButton;
	public tk2dUIItem removeAdsButton;

	// Use this for initialization
	public void Init ()
	{
		backButton.OnClickUIItem+= OnButtonClick;
		moreGamesButton.OnClickUIItem+= OnButtonClick;
		removeAdsButton.OnClickUIItem+= OnButtonClick;
		InitColor=backdropMask.color;
	}

	public void Show ()
	{
		gameObject.SetActive (true);
		InitHighScoreList();
			
		FillItemDetails();

		// Killing the tween first stops a half-finished hide tween, whose OnComplete would
		// otherwise deactivate the panel after it is shown again.
		HOTween.Kill(GeneralLeaderBoardTransform);
		GeneralLeaderBoardTransform.localPosition=showInitLocalPosition;
		HOTween.To(GeneralLeaderBoardTransform,tweenTime,new TweenParms().
		           Prop("localPosition",showLocalPosition).
		           OnComplete(EndShow)
		           );

		HOTween.Kill(backButton.transform);
		backButton.transform.localScale=Vector3.zero;
		// The back button only starts growing from zero once the panel has finished sliding in,
		// because its delay equals tweenTime.
		HOTween.To(backButton.transform,buttonTweenTime,new TweenParms().
		           Prop("localScale",Vector3.one).Delay(tweenTime)
		           );
		           
		gameObject.SetActive (true);
	}

	public void FillItemDetails()
	{
		List<HighScoreRecord> items=new List<HighScoreRecord>();
		// Each pass takes the current leader from the shrinking lists; once all of them are empty
		// every lookup returns null and the row shows placeholders.
		for(int i=0;i<itemDetails.Count;i++)
		{
			items.Clear();
			string targetName= HighTotalScoreRecordName();
			HighScoreRecord oneWayFourLaneRecord=GetHighScoreRecordByName(GameMode.OneWayFourLane,targetName);
	    	HighScoreRecord twoWayFourLaneRecord=GetHighScoreRecordByName(GameMode.TwoWayFourLane,targetName);
		    HighScoreRecord challengeRecord=GetHighScoreRecordByName(GameMode.Challenge,targetName);
		    HighScoreRecord timeTrialRecord=GetHighScoreRecordByName(GameMode.TimeTrial,targetName);
		    HighScoreRecord timeAttackRecord=GetHighScoreRecordByName(GameMode.TimeAttack,targetName);

		    // This order must match the row's text slots: one-way, two-way, challenge, time trial,
		    // time attack.
		    items.Add(oneWayFourLaneRecord);
		    items.Add(twoWayFourLaneRecord);
		    items.Add(challengeRecord);
		    items.Add(timeTrialRecord);
		    items.Add(timeAttackRecord);
			
			itemDetails[i].Fresh(items);
			
			// Removing the records just shown means the next pass ranks only the rest. Example:
			// with totals A=300 and B=200, row 0 gets A and row 1 gets B.
			if(oneWayFourLaneRecord!=null)
				GetModeHighScore(GameMode.OneWayFourLane).Remove(oneWayFourLaneRecord);
			if(twoWayFourLaneRecord!=null)
				GetModeHighScore(GameMode.TwoWayFourLane).Remove(twoWayFourLaneRecord);
			if(challengeRecord!=null)
				GetModeHighScore(GameMode.Challenge).Remove(challengeRecord);
			if(timeTrialRecord!=null)
				GetModeHighScore(GameMode.TimeTrial).Remove(timeTrialRecord);
			if(timeAttackRecord!=null)
				GetModeHighScore(GameMode.TimeAttack).Remove(timeAttackRecord);
			
		}
	}


	public void EndShow()
	{
	}


	
	/// <summary>
	/// With withoutTween the panel snaps to the hidden position and deactivates at once; otherwise
	/// it slides out and EndHide deactivates it when the tween completes, while the back button
	/// shrinks alongside.
	/// </summary>
	public void Hide(bool withoutTween=false)
	{
		if(withoutTween)
		{
			GeneralLeaderBoardTransform.localPosition=hideLocalPosition;
			EndHide();
			
		}
		else
		{
			HOTween.Kill(GeneralLeaderBoardTransform);
			HOTween.To(GeneralLeaderBoardTransform,tweenTime,new TweenParms().
			           Prop("localPosition",hideLocalPosition).
			           OnComplete(EndHide)
			           );
		
			HOTween.Kill(backButton.transform);
			HOTween.To(backButton.transform,buttonTweenTime,new TweenParms().
			           Prop("localScale",Vector3.zero)
			           );
		}
	}
	
	public void EndHide()
	{
		gameObject.SetActive(false);
	}



	public void InitHighScoreList()
	{
		AllHighScoreList.Clear();
		// AddRange copies the references into these separate lists, so later removals leave
		// dataConfigure's own lists as they were.
		oneWayFourLaneHighScoreList.Clear();
		twoWayFourLaneHighScoreList.Clear();
		challengeHighScoreList.Clear();
		timeTrialHighScoreList.Clear();
		timeAttackHighScoreList.Clear();
		
		oneWayFourLaneHighScoreList.AddRange(dataConfigure.oneWayFourLaneHighScoreList);
		twoWayFourLaneHighScoreList.AddRange(dataConfigure.twoWayFourLaneHighScoreList);
		challengeHighScoreList.AddRange(dataConfigure.challengeHighScoreList);
		timeTrialHighScoreList.AddRange(dataConfigure.timeTrialHighScoreList);
		timeAttackHighScoreList.AddRange(dataConfigure.timeAttackHighScoreList);
		
		AllHighScoreList.AddRange(oneWayFourLaneHighScoreList);
		AllHighScoreList.AddRange(twoWayFourLaneHighScoreList);
		AllHighScoreList.AddRange(challengeHighScoreList);
		AllHighScoreList.AddRange(timeTrialHighScoreList);
		AllHighScoreList.AddRange(timeAttackHighScoreList);
		
		playerNameList.Clear();

		for(int i=0;i<AllHighScoreList.Count;i++)
		{
			if(!playerNameList.Contains(AllHighScoreList[i].playerName))
			{
				playerNameList.Add(AllHighScoreList[i].playerName);
			}
		}
	}




    /// <summary>
    /// Returns the name with the highest total over what remains in the mode lists, or an empty
    /// string when no records remain. That early return also keeps HighestScorePlayerNameIndex from
    /// indexing an empty list.
    /// </summary>
    public string HighTotalScoreRecordName()
    {
		AllHighScoreList.Clear();
		AllHighScoreList.AddRange(GetModeHighScore(sortOrder[0]));
		AllHighScoreList.AddRange(GetModeHighScore(sortOrder[1]));
		AllHighScoreList.AddRange(GetModeHighScore(sortOrder[2]));
		AllHighScoreList.AddRange(GetModeHighScore(sortOrder[3]));
		AllHighScoreList.AddRange(GetModeHighScore(sortOrder[4]));
		playerNameList.Clear();

		for(int i=0;i<AllHighScoreList.Count;i++)
		{
			Debug.Log(i.ToString()+" --> name : "+AllHighScoreList[i].playerName);
			if(!playerNameList.Contains(AllHighScoreList[i].playerName))
			{
				playerNameList.Add(AllHighScoreList[i].playerName);
			}
		}
		if(playerNameList.Count<1)
		{
			return string.Empty;
		}

		return playerNameList[HighestScorePlayerNameIndex()];
	}
	
	/// <summary>
	/// Linear scan that returns the first record whose name matches, or null when none does.
	/// </summary>
	public HighScoreRecord GetHighScoreRecordByName(GameMode targetMode,string playerName)
	{
		List<HighScoreRecord> targetRecordList=GetModeHighScore(targetMode);
		int targetIndex=-1;		
		for(int i=0;i<targetRecordList.Count;i++)
		{
			if(targetRecordList[i].playerName.Equals(playerName))
			{
				targetIndex=i;
				break;
			}		
		}
		
		if(targetIndex!=-1)
		{
			return targetRecordList[targetIndex];			
		}
		else
		{
			return null;
		}
	}
	
	public int GetHighScoreRecordScoreByName(GameMode targetMode,string playerName)
	{
		HighScoreRecord recordResult=GetHighScoreRecordByName(targetMode,playerName);
		
		// Only positive scores count, so a -1 empty slot or any other non-positive score adds
		// nothing to a total.
		if(recordResult!=null && recordResult.score>0)
		{
			return recordResult.score;			
		}
		else
		{
			return 0;
		}
	}
	
	/// <summary>
	/// Sums each listed player's counted scores over the five modes and returns the index of the
	/// largest sum. The strict comparison keeps the earlier index on a tie, so totals [150, 150,
	/// 90] give 0. playerNameList must not be empty, because allTotalScores[result] is read after
	/// the loop.
	/// </summary>
	public int HighestScorePlayerNameIndex()
	{
		int result=0;

		List<int> allTotalScores=new List<int>();
		for(int i=0;i<playerNameList.Count;i++)
		{
			allTotalScores.Add(0);
			allTotalScores[i]+=GetHighScoreRecordScoreByName(GameMode.OneWayFourLane,playerNameList[i]);
			allTotalScores[i]+=GetHighScoreRecordScoreByName(GameMode.TwoWayFourLane,playerNameList[i]);
			allTotalScores[i]+=GetHighScoreRecordScoreByName(GameMode.Challenge,playerNameList[i]);
			allTotalScores[i]+=GetHighScoreRecordScoreByName(GameMode.TimeTrial,playerNameList[i]);
			allTotalScores[i]+=GetHighScoreRecordScoreByName(GameMode.TimeAttack,playerNameList[i]);
		}				
		
		result=0;
		for(int i=0;i<allTotalScores.Count;i++)
		{
			if(allTotalScores[result]<allTotalScores[i])
			{
				result=i;
			}
		}
		Debug.Log("High Total : "+allTotalScores[result]);
		Debug.Log("Current High Name Index : "+result+" -- > "+Time.time);
		return result;
	}

	/// <summary>
	/// Returns the working list itself, not a copy, so a caller that removes from it changes what
	/// later lookups see; a mode not matched here yields null.
	/// </summary>
	public List<HighScoreRecord> GetModeHighScore(GameMode  targetMode)
	{
		if(targetMode==GameMode.OneWayFourLane)
		{
			return oneWayFourLaneHighScoreList;
		}
		else if(targetMode==GameMode.TwoWayFourLane )
		{
			return twoWayFourLaneHighScoreList;
		}
		else if(targetMode==GameMode.Challenge )
		{
			return challengeHighScoreList;
		}
		else if(targetMode==GameMode.TimeTrial )
		{
			return timeTrialHighScoreList;
		}
		else if(targetMode==GameMode.TimeAttack )
		{
			return timeAttackHighScoreList;
		}
		else
		{
			return null;
		}        
	}

	/// <summary>
	/// Dispatches on which button raised the click; Init attaches this handler to all three
	/// buttons.
	/// </summary>
	public void OnButtonClick(tk2dUIItem evt)
	{
		if(evt==backButton)
		{
			Hide();
		}
		else if(evt==moreGamesButton)
		{
			dataConfigure.MoreGames();
		}
		else if(evt==removeAdsButton)
		{
			dataConfigure.ShowStore();
		}
	}
}
