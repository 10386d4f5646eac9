/*
 * Shows one shared pop-up, built from a prefab on first use and reused after that, either as a
 * timed, flashing warning with no buttons or as a message with yes/no buttons or a single ok
 * button. The static Show methods clear earlier handlers, set the text, pick which buttons are
 * visible, activate the object and play a sound. A button click calls the stored handler with the
 * button that opened the dialog, then CloseDialog calls the close handler and hides the object.
 * The static isWarningDialog flag decides both the sound and whether Update runs the countdown and
 * colour flash.
 */
using UnityEngine;
using System;

public class Dialog : PropertyAccessor {
    public tk2dUIItem yesButton;
    public tk2dUIItem noButton;
    public tk2dUIItem okButton;

	/// <summary>
	/// Total length of one squash-and-return animation; a press or release uses half of it, and
	/// Shake uses both halves in turn.
	/// </summary>
	public float noticeScaleTime = 0.25f;
	public float noticeScaleValue = 0.9f;
	
    /// <summary>
    /// Kept so PlaySound can choose the sound again on backdrop presses and Shake, not only when
    /// the dialog opens.
    /// </summary>
    public string targetMessage;
    public tk2dUIItem backdropButton;
	
	public tk2dTextMesh messageTextMesh;
    public tk2dTextMesh warnMessageTextMesh;
    /// <summary>
    /// Handed back to the yes, no and ok handlers so a caller can tell which of its own buttons
    /// opened the dialog.
    /// </summary>
    tk2dUIItem returnSourceButton;

    public Color warnNormalColor;
	public Color warnHighLightColor;
    public float warnFlashHighLightInterval;
    public float warnFlashNormalInterval;
    /// <summary>
    /// Countdown for the current flash phase, shared between the stepped and linear colour modes.
    /// </summary>
    public float warnFlashIntervalLeft;
    public bool warnFlashHighLightFlag;

    event Action<tk2dUIItem> OnYes;
    event Action<tk2dUIItem> OnNo;
    event Action<tk2dUIItem> OnClosed;
    event Action<tk2dUIItem> OnOk;

    public float warningMessageDuration = 1.0f;
    public float warningMessageDurationLeftTime = 1.0f;
    /// <summary>
    /// Static, so it describes whichever dialog was opened last; ShowDialog resets it to false.
    /// </summary>
    public static bool isWarningDialog = false;

    public bool warningLinearColorChange = false;

    //use prefab to generate a GameObject and return to user. Default one Dialog object only
    static Dialog currentDialog = null;
    /// <summary>
    /// Resets the countdown to warningMessageDuration and hides all three buttons, so the dialog
    /// closes only through Update's timer; with the default 1.0, it hides itself after about one
    /// second of unscaled time.
    /// </summary>
    public static Dialog ShowWarningMessage(string message)
    {
        //generate the instance
        if (currentDialog == null)
        {
            currentDialog = ((GameObject)GameObject.Instantiate(Resources.Load("Prefabs/UI/Dialog"))).GetComponent<Dialog>();
        }

        currentDialog.warningMessageDurationLeftTime = currentDialog.warningMessageDuration;
        isWarningDialog = true;

        // The dialog object is reused, so handlers left over from an earlier ShowDialog would
        // otherwise run when this warning closes.
        currentDialog.OnYes = null;
        currentDialog.OnNo = null;
        currentDialog.OnOk = null;
        currentDialog.OnClosed = null;

        //set target message
        currentDialog.targetMessage = message;
        currentDialog.messageTextMesh.text = "";    //Hide ordinary massage textmesh
        currentDialog.warnMessageTextMesh.text = message;

        // do not show buttons
        currentDialog.yesButton.gameObject.SetActive(false);
        currentDialog.noButton.gameObject.SetActive(false);
        currentDialog.okButton.gameObject.SetActive(false);

        // Show
        currentDialog.gameObject.SetActive(true);

        PlaySound(currentDialog.targetMessage);

        return currentDialog;
    }

    /// <summary>
    /// Yes and no appear together when either action is given, otherwise only ok appears; OnOk is
    /// cleared here, so ok only closes the dialog. Adding a null action to a cleared event leaves
    /// it null, so a missing action is simply skipped on click.
    /// </summary>
    public static Dialog ShowDialog(string message, Action<tk2dUIItem> yesAction = null, Action<tk2dUIItem> noAction = null, tk2dUIItem sourceButton = null, Action<tk2dUIItem> closeAction = null) {

        //generate the instance
        if (currentDialog == null) {
            currentDialog = ((GameObject)GameObject.Instantiate(Resources.Load("Prefabs/UI/Dialog"))).GetComponent<Dialog>();
        }

        isWarningDialog = false;

        currentDialog.OnYes = null;
        currentDialog.OnYes += yesAction;
        currentDialog.OnNo = null;
        currentDialog.OnNo += noAction;
        currentDialog.OnOk = null;
        currentDialog.OnClosed = null;
        currentDialog.OnClosed += closeAction;
        currentDialog.returnSourceButton = sourceButton;

        //set target message
        currentDialog.targetMessage = message;
        currentDialog.messageTextMesh.text = message;
        currentDialog.warnMessageTextMesh.text = "";    //Hide warning massage textmesh

        // config according to givin args
        if( yesAction != null || noAction != null ){

            currentDialog.yesButton.gameObject.SetActive(true);
            currentDialog.noButton.gameObject.SetActive(true);
            currentDialog.okButton.gameObject.SetActive(false);

            currentDialog.gameObject.SetActive(true);

        }else{

            currentDialog.yesButton.gameObject.SetActive(false);
            currentDialog.noButton.gameObject.SetActive(false);
            currentDialog.okButton.gameObject.SetActive(true);

            currentDialog.gameObject.SetActive(true);

        }
        
        PlaySound(currentDialog.targetMessage);

        return currentDialog;
    }

    /// <summary>
    /// Chooses the lose-data sound for that exact message or for any warning, and the pay-coins
    /// sound for everything else.
    /// </summary>
    public static void PlaySound(string str)
    {
        // play correspoding sound
        if (str == "The data won't be saved, if you leave!" || isWarningDialog)
        {
            PlayLoseDataConfirm();
        }
        else
        {
            PlayPayCoinConfirm();
        }
    }

    public static void PlayPayCoinConfirm()
    {
        DataConfigure.Singleton().PlaySound("DialogSoundPayCoins");
    }

    public static void PlayLoseDataConfirm()
    {
        DataConfigure.Singleton().PlaySound("DialogSoundLoseData");
    }

    // Use this for initialization
    void Start() {
        // set button listener
        this.yesButton.OnClickUIItem += OnButtonClick;
        // All buttons share OnButtonClick, which tells them apart by reference; the backdrop
        // matches none of its branches, so tapping it never closes the dialog and only drives the
        // squash animation.
        this.noButton.OnClickUIItem += OnButtonClick;
        this.okButton.OnClickUIItem += OnButtonClick;
        this.backdropButton.OnClickUIItem += OnButtonClick;
        this.backdropButton.OnDownUIItem += OnButtonDown;
        this.backdropButton.OnUpUIItem += OnButtonUp;
    }

    /// <summary>
    /// Uses unscaled time, so the warning keeps counting down and flashing while Time.timeScale is
    /// zero; once CloseDialog deactivates the object, Unity stops calling Update.
    /// </summary>
    void Update(){

        if(isWarningDialog){
            this.warningMessageDurationLeftTime -= Time.unscaledDeltaTime;
            if(this.warningMessageDurationLeftTime < 0f){
                CloseDialog(null);
            }

            // Alternates a highlight phase lasting warnFlashHighLightInterval with a normal phase
            // lasting warnFlashNormalInterval; in stepped mode the colour jumps only at each
            // switch.
            this.warnFlashIntervalLeft -= Time.unscaledDeltaTime;
            if(this.warnFlashIntervalLeft < 0f){

                if(! this.warnFlashHighLightFlag){

                    this.warnFlashHighLightFlag = true;
                    this.warnFlashIntervalLeft = this.warnFlashHighLightInterval;

                    if(!this.warningLinearColorChange){
                        this.warnMessageTextMesh.color = this.warnHighLightColor;
                    }

                }else{

                    this.warnFlashHighLightFlag = false;
                    this.warnFlashIntervalLeft = this.warnFlashNormalInterval;

                    if(!this.warningLinearColorChange){
                        this.warnMessageTextMesh.color = this.warnNormalColor;
                    }
                }
            }


            // In linear mode the fraction left/interval runs from 1 down to 0, so the colour
            // slides from the phase's starting colour toward the other; with an interval of 0.5
            // and 0.25 left, it sits halfway between.
            if(this.warningLinearColorChange){

                if(this.warnFlashHighLightFlag){

                    this.warnMessageTextMesh.color = (this.warnFlashIntervalLeft/this.warnFlashHighLightInterval) * (warnHighLightColor - warnNormalColor) + warnNormalColor;

                }else{

                    this.warnMessageTextMesh.color = (this.warnFlashIntervalLeft/this.warnFlashNormalInterval) * (warnNormalColor - warnHighLightColor) + warnHighLightColor;
                }

            }
        }
    }

    // Button event
    public void OnButtonClick (tk2dUIItem evt) {

        // Handlers receive returnSourceButton, not the dialog button that was clicked; the clicked
        // button goes only to OnClosed.
        if (evt == this.yesButton) {
            if (OnYes != null) {
                OnYes(returnSourceButton);
            }

            CloseDialog(evt);

        }else if(evt == this.noButton){
            if (OnNo != null) {
                OnNo(returnSourceButton);
            }

            CloseDialog(evt);

        }else if(evt == this.okButton){
            if (OnOk != null) {
                OnOk(returnSourceButton);
            }

            CloseDialog(evt);

        }
    }

	/// <summary>
	/// Kill stops any running scale tween first so the new one does not fight it; the press shrinks
	/// the dialog to noticeScaleValue over half of noticeScaleTime.
	/// </summary>
	public void OnButtonDown (tk2dUIItem evt) {
		if(evt == backdropButton){
			PlaySound(targetMessage);
			Holoville.HOTween.HOTween.Kill(MyTransform);
			Holoville.HOTween.HOTween.To(MyTransform, noticeScaleTime * 0.5f, 
				new Holoville.HOTween.TweenParms()
					.Prop("localScale", Vector3.one * noticeScaleValue)
					.UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate)
                );
		}
	}
	
	/// <summary>
	/// Undoes the press by tweening back to full scale over the same half duration.
	/// </summary>
	public void OnButtonUp (tk2dUIItem evt) {
		if(evt == backdropButton){
			Holoville.HOTween.HOTween.Kill(MyTransform);
			Holoville.HOTween.HOTween.To(MyTransform, noticeScaleTime * 0.5f, 
				new Holoville.HOTween.TweenParms()
					.Prop("localScale", Vector3.one)
					.UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate)
             );
		}
	}
	
	/// <summary>
	/// The warning timer passes null here, but warnings always clear OnClosed beforehand, so a
	/// close handler only ever sees a dialog button.
	/// </summary>
	void CloseDialog(tk2dUIItem evt){
        Debug.Log("On OnClose");
		if (OnClosed != null) {
            OnClosed(evt);
        }
		
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Runs a press and a release back to back: the second tween waits out the first, so with 0.25
	/// it shrinks for 0.125 s and grows back for 0.125 s.
	/// </summary>
	public void Shake(){
		PlaySound(targetMessage);
		Holoville.HOTween.HOTween.Kill(MyTransform);
		Holoville.HOTween.HOTween.To(MyTransform, noticeScaleTime * 0.5f, 
			new Holoville.HOTween.TweenParms()
				.Prop("localScale", Vector3.one * noticeScaleValue)
				.UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate)
            );
		Holoville.HOTween.HOTween.To(MyTransform, noticeScaleTime * 0.5f, 
			new Holoville.HOTween.TweenParms()
				.Prop("localScale", Vector3.one)
				.Delay(noticeScaleTime * 0.5f)
				.UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate)
		);
	}

    public void FlashWarning()
    {

    }

}
