using UnityEngine;

public class UpgradeItem : MonoBehaviour {

	public tk2dUIItem upgradeButton;

	public tk2dTextMesh levelText;
	public tk2dTextMesh priceText;
	public string fullUpgradeText="MAX";

	//x scale: the current level's value against the maximum, and the next level's
	public Transform valueBar;
	public Transform nextValueBar;

	public int price;
	public bool fullUpgradeFlag;

	//unlockMoneys[i] is the price of level i; level 0 is the car's own
	public void Fresh(float[] values,int[] unlockMoneys,int currentLevel,float maxValue){
		currentLevel=Mathf.Clamp(currentLevel,0,values.Length-1);
		fullUpgradeFlag=currentLevel>=values.Length-1;

		levelText.text=(currentLevel+1).ToString()+"/"+values.Length.ToString();
		SetBar(valueBar,values[currentLevel]/maxValue);

		if(fullUpgradeFlag){
			price=0;
			priceText.text=fullUpgradeText;
			SetBar(nextValueBar,values[currentLevel]/maxValue);
		}else{
			price=unlockMoneys[Mathf.Clamp(currentLevel+1,0,unlockMoneys.Length-1)];
			priceText.text=price.ToString();
			SetBar(nextValueBar,values[currentLevel+1]/maxValue);
		}
	}

	void SetBar(Transform bar,float percent){
		Vector3 scale=bar.localScale;
		scale.x=Mathf.Clamp01(percent);
		bar.localScale=scale;
	}
}
