/*
 * Pause overlay that is shown or hidden by scaling between one and zero. Its three buttons resume,
 * restart or leave for the garage, and in every mode except Casual the garage exit goes through a
 * warning dialog first.
 */
using UnityEngine;
public class PauseMenu : MonoBehaviour {

	public GameControlCenter gameControlCenter;
	public Options option;
	public tk2dUIItem continueButton;
	public tk2dUIItem restartButton;
	public tk2dUIItem garageButton;
	public bool inShowing = true;

	void Start () {
		continueButton.OnClickUIItem += OnButtonClick;
		restartButton.OnClickUIItem += OnButtonClick;
		// The garage button goes to LoseDataConfirm instead of OnButtonClick, so that the warning
		// can be shown first.
		garageButton.OnClickUIItem += LoseDataConfirm;
		
		Hide();
	}
	public void Hide(){
		if(inShowing){
			inShowing = false;
		transform.localScale = Vector3.zero;

		}
	}
	public void Show(){
		if(!inShowing){
		inShowing = true;
		transform.localScale = Vector3.one;
		
			// Runs only when the overlay actually opens, not when Show is called while it is
			// already visible.
			option.InitSoundAndMusic();
		}
	}

	public void LoseDataConfirm(tk2dUIItem evt){
		if(gameControlCenter.dataConfigure.currentGameMode != GameMode.Casual){		 
			// Instead of acting directly, the code shows the dialog and passes OnButtonClick and
			// the pressed item along with it.
			Dialog.ShowDialog("The data won't be saved, if you leave!",OnButtonClick,null, evt, null);
		}else{
			OnButtonClick(evt);
		}
	}

	public void OnButtonClick(tk2dUIItem evt){
		if(evt == continueButton){
			gameControlCenter.GetReady();
		}else if(evt == garageButton){
			gameControlCenter.dataConfigure.LoadGarageScene();
		}else if(evt == restartButton){
			gameControlCenter.TryAgain();
		}
	}
	
	public void LoadCover(){
	}
}
