using UnityEngine;

public class SubmitMenu : MonoBehaviour {

	public DataConfigure dataConfigure;

	public tk2dTextMesh playerNameText;
	public tk2dUIItem submitButton;
	public tk2dUIItem cancelButton;

	public int newRecordIndex=-1;

	bool buttonsBound=false;

	//newRecordIndex: the place in the mode's high-score list, or -1 to find it from the score
	public void Show(int newRecordIndex){
		this.newRecordIndex=newRecordIndex;
		BindButtons();
		playerNameText.text=dataConfigure.LoadDefaultPlayerName();
		gameObject.SetActive(true);
	}

	public void Hide(){
		gameObject.SetActive(false);
	}

	void BindButtons(){
		if(buttonsBound){
			return;
		}
		buttonsBound=true;
		submitButton.OnClickUIItem+=OnButtonClick;
		cancelButton.OnClickUIItem+=OnButtonClick;
	}

	public void OnButtonClick(tk2dUIItem evt){
		if(evt==submitButton){
			Submit();
		}else if(evt==cancelButton){
			Hide();
		}
	}

	//the finished race's score goes into the current mode's high-score list under the player's name
	public void Submit(){
		string playerName=playerNameText.text;
		if(string.IsNullOrEmpty(playerName)){
			playerName=dataConfigure.LoadDefaultPlayerName();
		}
		int score=(int)GameControlCenter.Singleton().gamePlaymenu.totalScore;
		GameMode gameMode=dataConfigure.currentGameMode;

		int index=newRecordIndex;
		if(index<0){
			index=dataConfigure.NewModeHighScoreIndex(gameMode,score);
		}
		HighScoreRecord record=dataConfigure.CreateCurrentNewRecord(playerName,score);
		index=dataConfigure.AddModeHighScoreIndex(record,index);
		dataConfigure.SaveDefaultPlayerName(playerName);

		Hide();
		dataConfigure.ShowHighScore(gameMode,index);
	}
}
