/*
 * Store screen with a back button, a remove-ads purchase and coin packs. Show binds the buttons
 * once and activates the screen. A click is routed by which button sent it. A coin pack is granted
 * only when DataConfigure allows that many coins and Billing.Purchase returns true.
 */
using UnityEngine;
using System.Collections.Generic;

public class Store : MonoBehaviour {

	public DataConfigure dataConfigure;

	public GameCoins gameCoinControl;
	public Vector3 gameCoinControlTargetLocalPosition;

	public tk2dUIItem backButton;

	//coinPackButtons[i] buys coinPackCoins[i] coins, product "coinpack"+(i+1)
	public List<tk2dUIItem> coinPackButtons=new List<tk2dUIItem>();
	public List<int> coinPackCoins=new List<int>();

	public tk2dUIItem removeAdsButton;
	public string removeAdsProductId="removeads";

	bool buttonsBound=false;

	public void InitGameCoinControl(){
		// Falls back to the singleton when no DataConfigure was set on the component.
		if(dataConfigure==null){
			dataConfigure=DataConfigure.Singleton();
		}
		if(gameCoinControl==null){
			// Creates the coin display from Resources only once, puts it under the store at the
			// set local position and registers it with DataConfigure.
			GameObject gameCoinControllPrefab=Instantiate(Resources.Load("Prefabs/UI/GameCoins")) as GameObject;
			gameCoinControl=gameCoinControllPrefab.GetComponent<GameCoins>();
			gameCoinControl.setDataConfigureGameCoinControl=true;
			gameCoinControl.transform.parent=this.transform;
			gameCoinControl.transform.localPosition=gameCoinControlTargetLocalPosition;
			dataConfigure.AddGameCoinControls(gameCoinControl);
		}
	}

	public void Show(){
		if(dataConfigure==null){
			dataConfigure=DataConfigure.Singleton();
		}
		BindButtons();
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
		backButton.OnClickUIItem+=OnButtonClick;
		removeAdsButton.OnClickUIItem+=OnButtonClick;
		for(int i=0;i<coinPackButtons.Count;i++){
			coinPackButtons[i].OnClickUIItem+=OnButtonClick;
		}
	}

	public void OnButtonClick(tk2dUIItem evt){
		if(evt==backButton){
			Hide();
		}else if(evt==removeAdsButton){
			if(Billing.Purchase(removeAdsProductId)){
				dataConfigure.RemoveAds();
			}
		}else{
			// Any other sender is looked up among the pack buttons; a button with no matching coin
			// count does nothing.
			int index=coinPackButtons.IndexOf(evt);
			if(index>=0 && index<coinPackCoins.Count){
				BuyCoins(index);
			}
		}
	}

	void BuyCoins(int index){
		int coins=coinPackCoins[index];
		if(!dataConfigure.CanBuyCoins(coins)){
			return;
		}
		// Product ids count from 1: button 0 buys "coinpack1".
		if(Billing.Purchase("coinpack"+(index+1))){
			dataConfigure.GainCoins(coins,true,buyCoinFlag:true);
		}
	}
}
