using UnityEngine;

public class Setting : MonoBehaviour {

	public DataConfigure dataConfigure;

	//the sound, music and control type panel (the same one as the pause menu's)
	public Options options;
	public tk2dUIItem closeButton;

	public void Init(){
		options.dataConfigure=dataConfigure;
		closeButton.OnClickUIItem+=OnButtonClick;
		Hide();
	}

	public void Show(){
		gameObject.SetActive(true);
		options.InitSoundAndMusic();
		options.InitControlTypeCheck();
	}

	public void Hide(){
		gameObject.SetActive(false);
	}

	public void OnButtonClick(tk2dUIItem evt){
		if(evt==closeButton){
			ConstDataConfigure.SaveOptions();
			Hide();
		}
	}
}
