/*
 * A popup with rate and later buttons. Rate calls DataConfigure.RateGame, saves that it was done
 * and hides the popup; later only hides it.
 */
using UnityEngine;

public class RateMenu : MonoBehaviour {

	public DataConfigure dataConfigure;

	public tk2dUIItem rateButton;
	public tk2dUIItem laterButton;

	public void Init(){
		rateButton.OnClickUIItem+=OnButtonClick;
		laterButton.OnClickUIItem+=OnButtonClick;
	}

	public void Show(){
		gameObject.SetActive(true);
	}

	public void Hide(){
		gameObject.SetActive(false);
	}

	public void OnButtonClick(tk2dUIItem evt){
		if(evt==rateButton){
			dataConfigure.RateGame();
			//rated once: LoadShowRataGame() no longer shows this menu
			dataConfigure.SaveRataGame();
			Hide();
		}else if(evt==laterButton){
			Hide();
		}
	}
}
