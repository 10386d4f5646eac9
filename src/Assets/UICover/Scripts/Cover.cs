/*
 * Drives the cover screen. Start registers this UI camera with the DataConfigure singleton and
 * routes every button click to OnButtonClick. It also records the two share buttons' scene
 * positions as their shown targets and moves the buttons to a hidden position. Clicking share
 * slides them out and starts a countdown. Update slides them back once the countdown expires and
 * neither share button is held, which the down and up handlers track. The other buttons forward to
 * DataConfigure actions.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Cover : MonoBehaviour
{
	public DataConfigure dataConfigure;
	public Camera UICamera;
	
	public tk2dUIItem playButton;
	public tk2dUIItem generalLeadBoardButton;
	public tk2dUIItem moreGamesButton;
	public tk2dUIItem removeAdsButton;
	public tk2dUIItem shareButton;
	public tk2dUIItem shareFacebookButton;
	public tk2dUIItem shareTwitterButton;

	public float currrentGearRotation;
	public float targetGearRotataion;
	public float gearRotationTime = 1f;

	public float tweenDuration = 0.5f;

	public float tweenDurationDelay = 0.5f;

	public bool hideShareButtons;
	public float showShareButtonDuration;
	public float showShareButtonLeftTime;

	public Vector3 targetFaceBookPosition;
	public Vector3 targetTwitterPosition;

	public Vector3 targetHideShareButtonPosition;

	private Vector3 targetTweenPosition;

	public bool shareButtonDown;

    void Start()
    {
		dataConfigure = DataConfigure.Singleton();

        dataConfigure.currentUICamera = this.UICamera;
        playButton.OnClickUIItem += OnButtonClick;
        generalLeadBoardButton.OnClickUIItem += OnButtonClick;
        moreGamesButton.OnClickUIItem += OnButtonClick;
        removeAdsButton.OnClickUIItem += OnButtonClick;

        shareButton.OnClickUIItem += OnButtonClick;
        shareFacebookButton.OnClickUIItem += OnButtonClick;
        shareFacebookButton.OnDownUIItem += OnButtonDown;
        shareFacebookButton.OnUpUIItem += OnButtonUp;

        shareTwitterButton.OnClickUIItem += OnButtonClick;
        shareTwitterButton.OnDownUIItem += OnButtonDown;
        shareTwitterButton.OnUpUIItem += OnButtonUp;

        // These must be read before the buttons are moved below, because they become the targets
        // for showing the buttons.
        targetFaceBookPosition = shareFacebookButton.MyTransform.localPosition;
        targetTwitterPosition = shareTwitterButton.MyTransform.localPosition;
        // The hidden position keeps each button's own z, so depth order is the same whether shown
        // or hidden.
        targetTweenPosition = targetHideShareButtonPosition;
        targetTweenPosition.z = targetTwitterPosition.z;
        shareTwitterButton.MyTransform.localPosition = targetTweenPosition;

        targetTweenPosition = targetHideShareButtonPosition;
        targetTweenPosition.z = targetFaceBookPosition.z;
        shareFacebookButton.MyTransform.localPosition = targetTweenPosition;

		tk2dUIManager.Instance.UseMultiTouch = true;
    }

	/// <summary>
	/// The countdown runs only while hideShareButtons is set. Once it drops below zero, it waits
	/// until shareButtonDown is false, so a held button isn't pulled away. Clearing the flag means
	/// the hide tweens start once.
	/// </summary>
	void Update(){
		if(hideShareButtons){
			if(showShareButtonLeftTime < 0){
				if(!shareButtonDown){
					hideShareButtons = false;
					HideShareButtons();
				}
			}else{
				showShareButtonLeftTime -= Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// Only the two share buttons set shareButtonDown; they are the only items with down and up
	/// handlers.
	/// </summary>
	private void OnButtonDown(tk2dUIItem evt){
		if( 
			evt == shareFacebookButton ||
		    evt == shareTwitterButton      
		){
			shareButtonDown = true;
		}
	}

	private void OnButtonUp(tk2dUIItem evt){
		if( 
			evt == shareFacebookButton ||
		    evt == shareTwitterButton      
		){
			shareButtonDown = false;
		}
	}

    private void OnButtonClick(tk2dUIItem evt)
    {
        if (evt == playButton)
        {
			dataConfigure.LoadGarageScene();
		}else if(evt == generalLeadBoardButton){
			dataConfigure.ShowGeneralLeaderBoard();
		}else if(evt == moreGamesButton){
			dataConfigure.MoreGames();
        }else if(evt == removeAdsButton){
            dataConfigure.ShowStore(null);
        }else if (evt == shareButton) {
			ShowShareButtons();
		}else if(evt == shareFacebookButton){
			dataConfigure.ShareFaceBook();
		}else if(evt == shareTwitterButton){
			dataConfigure.ShareTwitter();
		}
    }

	/// <summary>
	/// Every click restarts the countdown, so clicking again keeps the buttons out longer. Twitter
	/// moves after a delay of tweenDuration and Facebook after tweenDuration plus
	/// tweenDurationDelay, so with defaults they start at 0.5s and 1.0s.
	/// </summary>
	public void ShowShareButtons(){
		hideShareButtons = true;
		showShareButtonLeftTime = showShareButtonDuration;
		HOTween.Kill(shareTwitterButton.MyTransform);
		HOTween.Kill(shareFacebookButton.MyTransform);

		targetTweenPosition = targetFaceBookPosition;
		targetTweenPosition.z = targetTwitterPosition.z;
		targetTweenPosition = targetFaceBookPosition;
		HOTween.To(shareFacebookButton.MyTransform, tweenDuration, new TweenParms().Prop("localPosition", targetTweenPosition).Delay(tweenDuration + tweenDurationDelay));

		targetTweenPosition = targetTwitterPosition;
		HOTween.To(shareTwitterButton.MyTransform, tweenDuration, new TweenParms().Prop("localPosition", targetTweenPosition).Delay(tweenDuration));
	}

	/// <summary>
	/// Pending show tweens are killed first so a delayed show can't move a button back out after it
	/// is hidden.
	/// </summary>
	public void HideShareButtons(){
		HOTween.Kill(shareTwitterButton.MyTransform);
		HOTween.Kill(shareFacebookButton.MyTransform);

		targetTweenPosition = targetHideShareButtonPosition;
		targetTweenPosition.z = targetTwitterPosition.z;
		HOTween.To(shareTwitterButton.MyTransform, tweenDuration, new TweenParms().Prop("localPosition", targetTweenPosition));

		targetTweenPosition = targetHideShareButtonPosition;
		targetTweenPosition.z = targetFaceBookPosition.z;
		HOTween.To(shareFacebookButton.MyTransform, tweenDuration, new TweenParms().Prop("localPosition", targetTweenPosition));
	}

	/// <summary>
	/// Sets enabled on all seven buttons; the share countdown and its flags are left as they are.
	/// </summary>
	public void ToggleButtonEnable(bool flag){
		playButton.enabled = flag;
		generalLeadBoardButton.enabled = flag;
		moreGamesButton.enabled = flag;
		removeAdsButton.enabled = flag;
		shareButton.enabled = flag;
		shareFacebookButton.enabled = flag;
		shareTwitterButton.enabled = flag;
	}
}
