using UnityEngine;
using System.Collections.Generic;

public class TrafficDensity : MonoBehaviour {

	public NpcFactory npcFactory;
	public DataConfigure dataConfigure;

	//the Casual mode's density list: densityButtons[i] sets densityValues[i] (share of the most traffic cars)
	public List<tk2dUIItem> densityButtons=new List<tk2dUIItem>();
	public List<float> densityValues=new List<float>(){0.25f,0.5f,0.75f,1f};
	public tk2dTextMesh densityText;

	public float currentDensity;

	bool buttonsBound=false;

	public void Init(){
		if(!buttonsBound){
			buttonsBound=true;
			for(int i=0;i<densityButtons.Count;i++){
				densityButtons[i].OnClickUIItem+=OnButtonClick;
			}
		}
		currentDensity=dataConfigure.LoadDefaultTrafficDensity();
		ApplyDensity();
	}

	public void OnButtonClick(tk2dUIItem evt){
		int index=densityButtons.IndexOf(evt);
		if(index>=0 && index<densityValues.Count){
			currentDensity=densityValues[index];
			dataConfigure.SaveDefaultTrafficDensity(currentDensity);
			ApplyDensity();
		}
	}

	//the density decides how many traffic cars the factory keeps on the road
	void ApplyDensity(){
		currentDensity=Mathf.Clamp01(currentDensity);
		npcFactory.trafficNpcMaxCount=Mathf.Clamp(Mathf.FloorToInt(currentDensity*ConstDataConfigure.TrafficNpcMaxCountLimit+0.5f),1,ConstDataConfigure.TrafficNpcMaxCountLimit);
		densityText.text=Mathf.FloorToInt(currentDensity*100f+0.5f).ToString()+"%";
	}
}
