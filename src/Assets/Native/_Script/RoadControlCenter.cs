/*
 * Streams road segments ahead of the camera from a pool of RoadConfigure pieces that move between
 * unUsedRoadList and currentRoadList. Init chooses road textures by road type, parks every unused
 * piece behind the start and places one first piece with roadSubType of at least 0. Each Update
 * appends one follower once an active piece's end nears the camera and returns pieces left behind
 * to the pool. It also tells the camera to limit height near height-limited pieces. The
 * component's own Z follows the camera.
 */
using UnityEngine;
using System.Collections.Generic;


public class RoadControlCenter : PropertyAccessor {
	
	#region public property
	
	public GameControlCenter gameControlCenter;
	
	public bool randomInitRoadIndex = true;
	public bool freeRandomRoad = true;

	public List<RoadConfigure> currentRoadList = new List<RoadConfigure>();
	public List<RoadConfigure> unUsedRoadList = new List<RoadConfigure>();
	public List<RoadConfigure> freedomRoadList =  new List<RoadConfigure>();
	public List<RoadConfigure> allRoadList = new List<RoadConfigure>();
	
	public Transform roadCollision;
	
	public Material[] roadMaterial;
	
	public Texture[] unidirectionRoadTextures;
	public Texture[] bidirectionRoadTextures; 
	
	public int initRoadIndex = 0;
	public RoadConfigure initRoad;
	
	
	public bool loopFlag = false;
	#endregion
	
	#region private property
	
	private static RoadControlCenter _roadControlCenter;
	
	#endregion
	
	#region rondom road configure
	/// <summary>
	/// Chance, from 0 to 1, that a follower switches subtype instead of repeating the last one.
	/// </summary>
	public float roadTypeChangeProbability;
	public float currentRate = 0;
	#endregion
	#region system function
	
	void Awake()
	{
		_roadControlCenter = this;
	}
	
	public static RoadControlCenter Singleton()
	{
		return _roadControlCenter;
	}
	
	
	public void Init()
	{
		roadCollision = MyTransform.FindChild("RoadCollision");
		
		// Stretches the collision to MaxViewDistance along Z.
		roadCollision.localScale = new Vector3(1f,1f,ConstDataConfigure.MaxViewDistance);
		
		gameControlCenter = GameControlCenter.Singleton();
		
		if(gameControlCenter.dataConfigure.currentRoadType == 0)
		{
			for(int i = 0;i < roadMaterial.Length;i++)
			{
				
				// Each material takes the texture at the same index, so each texture array needs
				// at least as many entries as roadMaterial.
				roadMaterial[i].mainTexture = unidirectionRoadTextures[i];
			}
		}else{
			for(int i = 0;i < roadMaterial.Length;i++)
			{
				roadMaterial[i].mainTexture = bidirectionRoadTextures[i];
			}
		}
		
		
		//init hide
		for(int i = 0;i < unUsedRoadList.Count;i++)
		{
			// Pushes pieces behind the start. For example, length 50 and offset 10 park a piece at
			// -60 or further back.
			if(unUsedRoadList[i].ZPosition > - (unUsedRoadList[i].RoadLength +ConstDataConfigure.racerDistanceOffset ))
			{
				unUsedRoadList[i].ZPosition = - (unUsedRoadList[i].RoadLength +ConstDataConfigure.racerDistanceOffset ) ;
				
			}
			
			
			unUsedRoadList[i].endLoopFlag = false;
			
			unUsedRoadList[i].EndRoad(true);
			
			unUsedRoadList[i].beginLoopFlag = true;
			
			unUsedRoadList[i].BeginRoad(false);
			
		}
		
		
		//only road
		List<RoadConfigure>  tempList = new List<RoadConfigure>();
		
		tempList.AddRange(unUsedRoadList);
		//no intersection road list
		for(int i = 0; i < tempList.Count; i ++)
		{
			if(tempList[i].roadSubType < 0)
			{
				// Stepping i back keeps the element that shifted into this slot from being
				// skipped.
				tempList.RemoveAt(i);
				i--;
			}
		}
		
		
		
	
		 
		if( initRoad != null && tempList.IndexOf(initRoad) != -1)
		{
			initRoadIndex = tempList.IndexOf(initRoad);
		}
		// A random pick overrides the inspector or initRoad index. Random.Range on an integer span
		// multiplied by 100, then taken modulo the count, gives 0 to count-1.
		if (initRoad == null || (randomInitRoadIndex && freeRandomRoad))
		{
			initRoadIndex = Random.Range(0,tempList.Count*100) %tempList.Count;
		}
		
		SetRoadUsed(tempList[initRoadIndex], - ConstDataConfigure.racerDistanceOffset);
		
		
	}
	
	
	void Update()
	{
		for(int i = 0;i < currentRoadList.Count;i++)
		{
			if(currentRoadList[i].needNextRoad && NeedNextRoad(currentRoadList[i]) )
			{
				AddNextRoad(currentRoadList[i]);
			}
			
			if(RunOut(currentRoadList[i]) )
			{
				SetRoadUnused(currentRoadList[i]);
				// Removal shifts later pieces down, so the same index is checked again.
				i--;
				continue;
			}
			
			//limit the camera height
			if(currentRoadList[i].highLimit)
			{
				// Limits height once the piece is less than a fifth of MaxViewDistance ahead of
				// the player. For example, 1000 gives 200.
				if(currentRoadList[i].ZPosition - gameControlCenter.playerCar.ZPosition < ConstDataConfigure.MaxViewDistance /5)
				{
					gameControlCenter.racerCamera.LimitHeight(currentRoadList[i],currentRoadList[i].highLimitValue);
				}
				
			}
			
		}
		
		ZPosition = gameControlCenter.racerCamera.ZPosition;
	}
	#endregion
	
	public void SetRoadUsed(RoadConfigure targetRoad,float position,RoadConfigure lastRoad = null)
	{
		
		
		if(lastRoad == null)
		{
			targetRoad.BeginRoad(false);
		}else{
		
			// Pieces of the same subtype join as a loop. Both pieces are told their neighbour's
			// subtype.
			loopFlag = targetRoad.roadSubType == lastRoad.roadSubType;
			
			targetRoad.BeginRoad(loopFlag,lastRoad.roadSubType);

			lastRoad.EndRoad(loopFlag,targetRoad.roadSubType);
			
		}
		
		
		if(unUsedRoadList.Contains(targetRoad))
		{
			unUsedRoadList.Remove(targetRoad);
			
		}
		
		// Position and needNextRoad are set only when the piece is newly added, so a repeated call
		// does not move an active piece.
		if(!currentRoadList.Contains(targetRoad))
		{
			
			currentRoadList.Add(targetRoad);
			
			targetRoad.needNextRoad = true;
			 
			targetRoad.ZPosition = position;
		}
		
		
	}
	
	public void SetRoadUnused(RoadConfigure targetRoad)
	{
		if(!unUsedRoadList.Contains(targetRoad))
		{
			
			unUsedRoadList.Add(targetRoad);
			
			// The camera's height limit is released only when the piece first returns to the pool.
			if(targetRoad.highLimit)//limit height roads
			{
				gameControlCenter.racerCamera.UnLimitCameraHigh(targetRoad);
			}
		}
		
		if(currentRoadList.Contains(targetRoad))
		{
			currentRoadList.Remove(targetRoad);
			
		}
	}
	
	
	public void AddNextRoad(RoadConfigure targetRoad)
	{
		if(currentRoadList.Count < 1)
		{
			return ;
		}
		
		// The follower goes after the last active piece, which may not be targetRoad.
		RoadConfigure lastRoad = currentRoadList[currentRoadList.Count -1];
		
		allRoadList.Clear();
		
		//filter free and follow road
		
		
		freedomRoadList.Clear();
		freedomRoadList.AddRange(unUsedRoadList);
		
		
		
		
		
		if(!freeRandomRoad)
		{
			// Keeps only pool pieces whose subtype appears in the last piece's nextRoadType.
			for(int i = freedomRoadList.Count -1;i >=0 ;i--)
			{
				if(!lastRoad.nextRoadType.Contains(freedomRoadList[i].roadSubType))
				{
					freedomRoadList.RemoveAt(i);
				}
			}
		}
		
		
		if(freedomRoadList.Count >1)
		{
			currentRate = Random.Range(0,1f);
			
			// An intersection, with subtype below 0, always switches subtype. Otherwise the switch
			// happens with probability roadTypeChangeProbability.
			if(currentRate < roadTypeChangeProbability || lastRoad.roadSubType < 0)
			{
				//change the road type
				
				for(int i = 0;i < freedomRoadList.Count;i++)
				{
					if(freedomRoadList[i].roadSubType == lastRoad.roadSubType)
					{
						continue;
					}
					
					allRoadList.Add(freedomRoadList[i]);
				}
			}else{
				//follow the same road type
				for(int i = 0;i < freedomRoadList.Count;i++)
				{
					if(freedomRoadList[i].roadSubType == lastRoad.roadSubType)
					{
						allRoadList.Add(freedomRoadList[i]);
					}
				}
			}
		}
		
		
		
		
		
		// Falls back to any candidate when none fits the chosen rule, or when only one candidate
		// exists.
		if(allRoadList.Count <= 0)
		{
			allRoadList.AddRange(freedomRoadList);
		}
		
		
		
		
		if(allRoadList.Count <= 0)
		{
			// targetRoad keeps needNextRoad, so the attempt repeats next frame.
			return ;
		}
		
		int index = Random.Range(0,allRoadList.Count*100)%allRoadList.Count;
		
		SetRoadUsed(allRoadList[index] , lastRoad.EndPosition,lastRoad);
		
		// Clearing the flag limits each piece to one follower.
		targetRoad.needNextRoad = false;
		
	}
	
	
	public bool NeedNextRoad(RoadConfigure targetRoad)
	{
		// True once the end is within NextRoadEnableOffset of the camera. For example, end 500,
		// camera 420 and offset 100 give 80, which is not above 100, so it is true.
		if(targetRoad.EndPosition - gameControlCenter.racerCamera.ZPosition > targetRoad.NextRoadEnableOffset)
		{
			return false;
		}
		
		return true;
	}
	
	public bool RunOut(RoadConfigure targetRoad)
	{
		// True once the camera is more than RoadDisableOffset past the piece's end.
		if(gameControlCenter.racerCamera.ZPosition - targetRoad.EndPosition > ConstDataConfigure.RoadDisableOffset)
		{
			return true;
		}
		
		return false;
	}
}
