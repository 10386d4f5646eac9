/*
 * Shows the high-score list for one game mode and handles its back, more-games and remove-ads
 * buttons. Init must run first: it subscribes the button handlers, stores the data source and
 * captures the backdrop's starting colour, which later fades use as their target. Show fills the
 * rows from the sorted records, then slides the list in, fades the backdrop and pops the back
 * button. When the slide-in completes, EndShow highlights any new record and re-enables the back
 * button. Hide reverses the animation, and EndHide deactivates the object at the end of the
 * backdrop fade.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class HighScore : MonoBehaviour 
{	
	public DataConfigure dataConfigure;
	
	public tk2dSprite[] gameModeNames;

	public List<HighScoreRecord> currentHighScoreRecordList;
	public List<HighScoreItem> items;

	public tk2dSlicedSprite backdropMask;
	
	public Color InitColor;

	public Color tempColor;

	public Transform highScoreListTransform;

	public Vector3 hideLocalPosition;

	public Vector3 showLocalPosition;

	public Vector3 showInitLocalPosition;
    
	public float colorTwwenTime=0.3f;
	public float tweenTime;

	public float buttonTweenTime=0.2f;
	public tk2dUIItem backButton;
	public tk2dUIItem moreGamesButton;
	public tk2dUIItem removeAdsButton;
	public int specialRecordIndex = -1;

	// Use this for initialization
	public void Init (DataConfigure targetDataConfigure) 
	{	
		backButton.OnClickUIItem+= OnButtonClick;
		moreGamesButton.OnClickUIItem+= OnButtonClick;
		removeAdsButton.OnClickUIItem+= OnButtonClick;
		// Captured once here so every later fade can return to this colour, whatever alpha a
		// killed tween left behind.
		InitColor=backdropMask.color;
		dataConfigure=targetDataConfigure;
	}
	
	public void Show (GameMode targetMode,int newRecordIndex=-1) 
	{
		// Stored now and read in EndShow once the slide-in completes; -1 means no row is
		// highlighted.
		specialRecordIndex = newRecordIndex;
		gameObject.SetActive (true);
		transform.localScale=Vector3.one;
		currentHighScoreRecordList=dataConfigure.GetModeHighScore(targetMode);
		
		dataConfigure.SortHighScore(ref currentHighScoreRecordList,HighScoreRecordSortOption.ByScore,HighScoreRecordSortDirection.Decrease);


		// Every mode title is shrunk to zero scale, then only the one whose index equals the
		// mode's integer value is restored; a mode past the array end shows no title.
		for(int i=0;i<gameModeNames.Length;i++)
		{
			gameModeNames[i].scale=Vector3.zero;
		}
		if((int)targetMode<gameModeNames.Length)
		{
			gameModeNames[(int)targetMode].scale=Vector3.one;
		}
		
		int index=0;
		// Assumes items has at least ConstDataConfigure.HighScoreRrecordCount entries, or indexing
		// throws.
		for(index=0;index<currentHighScoreRecordList.Count && index<ConstDataConfigure.HighScoreRrecordCount;index++)
		{
			items[index].FreshItem(currentHighScoreRecordList[index]);
		}
		// Continues from where the first loop stopped, passing null to clear any leftover rows
		// from a mode with more records.
		for(;index<ConstDataConfigure.HighScoreRrecordCount;index++)
		{
			items[index].FreshItem(null);
		}
		
		
		
		
		// Killing first stops a running Hide tween on the same target, so the two animations do
		// not fight.
		HOTween.Kill(highScoreListTransform);
		highScoreListTransform.localPosition=showInitLocalPosition;
		HOTween.To(highScoreListTransform,tweenTime,new TweenParms().
		           Prop("localPosition",showLocalPosition).
		           OnComplete(EndShow).UpdateType(UpdateType.TimeScaleIndependentUpdate)
		           );
		           
		tempColor=InitColor;
		tempColor.a=0.0f;
		
		backdropMask.color=tempColor;
		// Killing the backdrop tween also drops Hide's EndHide callback, which would otherwise
		// deactivate the panel mid-Show.
		HOTween.Kill(backdropMask);
		tempColor.a=InitColor.a;
		HOTween.To(backdropMask,colorTwwenTime,new TweenParms().
		           Prop("color",tempColor).UpdateType(UpdateType.TimeScaleIndependentUpdate)           			          
		           					           );
		
		
		HOTween.Kill(backButton.transform);
		backButton.transform.localScale=Vector3.zero;
		// The delay of tweenTime makes the button appear only after the list has slid in.
		HOTween.To(backButton.transform,buttonTweenTime,new TweenParms().
		           Prop("localScale",Vector3.one).UpdateType(UpdateType.TimeScaleIndependentUpdate).Delay(tweenTime)
		           );
		           
		gameObject.SetActive (true);
	}

	public void EndShow()
	{
		if (specialRecordIndex >= 0 && specialRecordIndex < items.Count)
		{
			items[specialRecordIndex].ShowSpecial();
		} // if: new record value
		// Clicks stay off from Hide until the next show animation finishes.
		backButton.enabled = true;
	}

	public void Hide(bool withoutTween=false)
	{
		if(withoutTween)
		{
			highScoreListTransform.localPosition=hideLocalPosition;
			EndHide();
			
		}
		else
		{
			HOTween.Kill(highScoreListTransform);
			HOTween.To(highScoreListTransform,tweenTime,new TweenParms().
			           Prop("localPosition",hideLocalPosition).UpdateType(UpdateType.TimeScaleIndependentUpdate)
			           );
			tempColor=InitColor;
			tempColor.a=0.0f;
			HOTween.Kill(backdropMask);
			// Delayed by tweenTime so the fade starts after the list has left; its completion
			// deactivates the panel.
			HOTween.To(backdropMask,colorTwwenTime,new TweenParms().
			           Prop("color",tempColor).UpdateType(UpdateType.TimeScaleIndependentUpdate).Delay(tweenTime).
			           OnComplete(EndHide)
			           					           );
		
			HOTween.Kill(backButton.transform);
			HOTween.To(backButton.transform,buttonTweenTime,new TweenParms().
			           Prop("localScale",Vector3.zero).UpdateType(UpdateType.TimeScaleIndependentUpdate)
			           );
		}
		// Runs on both paths, so the back button cannot be pressed again during the exit.
		backButton.enabled = false;
	}
	
	public void EndHide()
	{
		gameObject.SetActive(false);
	}


	
	
	public void OnButtonClick(tk2dUIItem evt)
	{
		if(evt==backButton)
		{
			Hide();
			// The rate menu is offered only when a GameControlCenter singleton exists.
			if(GameControlCenter.Singleton()!=null)
			{
				dataConfigure.ShowRateMenu();
			}
			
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
