/*
 * Configures one road segment. BeginRoad and EndRoad each show one of two item sets at their end
 * of the road by scaling transforms to one or zero, and record the neighbouring road types.
 * BeginRoad hides the random items and stores the previous type, which EndRoad then compares
 * against, so BeginRoad must run first for that comparison to use this road's value.
 */
using UnityEngine;
using System.Collections.Generic;


public class RoadConfigure : PropertyAccessor {
	public float highLimitValue = 15;
	public bool highLimit = false;
	
	public int roadSubType;
	public List<int> preRoadType = new List<int>();
	public List<int> nextRoadType = new List<int>();
	
	public bool needNextRoad = true;
	
	public int NextRoadEnableOffset = 110;
	
	public Transform roadEndTransform;
	
	public GameObject[] items;
	
	private float roadLength = 100;
	
	public bool beginLoopFlag;
	public Transform[] beginLoopItems;
	public Transform[] beginUnLoopItems;
	
	public bool endLoopFlag;
	public Transform[] endLoopItems;
	public Transform[] endUnLoopItems;
	
	public int currentPreRoadType;
	public int currentNextRoadType;
	
	
	
	public RoadItemRandom randomItem;
	
	
	public float EndPosition
	{
		get{
			return roadEndTransform.position.z;
		}
	}
	
	/// <summary>
	/// Measured along z only, from this road's origin to roadEndTransform, and the result also
	/// refreshes the cached roadLength field.
	/// </summary>
	public float RoadLength{
		get{
			roadLength = roadEndTransform.position.z - MyTransform.position.z;
			return roadLength;
		}
	}
	
	#region road first to be defined
	public void BeginRoad(bool loopFlag,int preRoadType = 0)
	{
		beginLoopFlag = loopFlag;
		
		// Items are hidden by zero scale rather than by deactivation, so they stay active in the
		// scene.
		if(beginLoopFlag)
		{
			for(int i = 0;i < beginLoopItems.Length;i++)
			{
				beginLoopItems[i].localScale = Vector3.one;
			}
			
			for(int j = 0;j < beginUnLoopItems.Length;j++)
			{
				beginUnLoopItems[j].localScale = Vector3.zero;
			}
		}else{
			
			for(int i = 0;i < beginLoopItems.Length;i++)
			{
				beginLoopItems[i].localScale = Vector3.zero;
			}
			
			for(int j = 0;j < beginUnLoopItems.Length;j++)
			{
				beginUnLoopItems[j].localScale = Vector3.one;
			}
		}
		
		currentPreRoadType = preRoadType;
		
		if(randomItem != null)
		{
			randomItem.HideAll();
		}
		
			
	}
	
	public void EndRoad(bool loopFlag,int nextRoadType =0)
	{
		endLoopFlag = loopFlag;
		
		if(endLoopFlag)
		{
			for(int i = 0;i < endLoopItems.Length;i++)
			{
				endLoopItems[i].localScale = Vector3.one;
			}
			
			for(int j = 0;j < endUnLoopItems.Length;j++)
			{
				endUnLoopItems[j].localScale = Vector3.zero;
			}
		}else{
			
			for(int i = 0;i < endLoopItems.Length;i++)
			{
				endLoopItems[i].localScale = Vector3.zero;
			}
			
			for(int j = 0;j < endUnLoopItems.Length;j++)
			{
				endUnLoopItems[j].localScale = Vector3.one;
			}
		}
		
		currentNextRoadType = nextRoadType;
		
		// Random items appear only when the next road type differs from the previous one; equal
		// types leave them hidden, as BeginRoad left them.
		if(currentNextRoadType != currentPreRoadType)
		{
			if(randomItem!=null)
			{
				randomItem.ShowRandomItems();
			}
		}
		
	}
	#endregion

	#region system function
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	#endregion
	
	 
}
