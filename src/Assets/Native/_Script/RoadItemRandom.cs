/*
 * Shows at most one randomly chosen item, with chance showProbability, and hides the rest by zero
 * scale; a showProbability of 0 never shows one.
 */
using UnityEngine;

public class RoadItemRandom : MonoBehaviour
{
	public float showProbability = 0;
	
	
	public Transform[] items;
	
	public float rateValue;
	
	public int romdomIndex;
	 
	public void ShowRandomItems()
	{
		if(items.Length < 1)
		{
			return;
		}
		
		rateValue = Random.Range(0,1f);
		
		if(rateValue< showProbability)
		{
			HideAll();
			
			// For example, with three items Range gives 0 to 299, and 157 % 3 picks index 1.
			romdomIndex = Random.Range(0,items.Length*100)%items.Length;
			
			items[romdomIndex].localScale = Vector3.one;
		}else{
			HideAll();
		}
	}
	
	
	public void HideAll()
	{
		for(int i = 0;i < items.Length;i++)
		{
			items[i].localScale = Vector3.zero;
		}
	}
}
