/*
 * Displays one leaderboard row: a player's name, a score for each of five modes, and their sum.
 * Fresh takes the records in mode order and writes each into the matching text mesh, showing a
 * placeholder for any missing record.
 */
using UnityEngine;
using System.Collections.Generic;

public class GeneralLeaderBoardItem : MonoBehaviour {

	public tk2dSprite rankIdSprite;
	public string playerName;
	public tk2dTextMesh nameTextMesh;
	
	public List<HighScoreRecord> itemRecordList=new List<HighScoreRecord>();
	
	public tk2dTextMesh OneWayFourLaneScoreTextMesh;
	public tk2dTextMesh TwoWayFourLaneScoreTextMesh;
	public tk2dTextMesh ChallengeScoreTextMesh;
	public tk2dTextMesh TimeTrialScoreTextMesh;
	public tk2dTextMesh TimeAttackScoreTextMesh;
	
	/// <summary>
	/// Filled by Init in the same mode order as the records passed to Fresh, so index i of both
	/// must refer to the same mode.
	/// </summary>
	public List<tk2dTextMesh> scoreTextMeshList=new List<tk2dTextMesh>();




	public int totalScore;
	
	public tk2dTextMesh totalScoreTextMesh;

	public string emptyScoreString="-";

	

	void Init()
	{
		scoreTextMeshList.Clear();

		scoreTextMeshList.Add(OneWayFourLaneScoreTextMesh);
		scoreTextMeshList.Add(TwoWayFourLaneScoreTextMesh);
		scoreTextMeshList.Add(ChallengeScoreTextMesh);
		scoreTextMeshList.Add(TimeTrialScoreTextMesh);
		scoreTextMeshList.Add(TimeAttackScoreTextMesh);

	}
	
	public void Fresh(HighScoreRecord oneWayFourLaneRecord,HighScoreRecord twoWayFourLaneRecord,HighScoreRecord challengeRecord,HighScoreRecord timeTrialRecord,HighScoreRecord timeAttackRecord)
	{
		itemRecordList.Clear();
	    itemRecordList.Add(oneWayFourLaneRecord);
	    itemRecordList.Add(twoWayFourLaneRecord);
	    itemRecordList.Add(challengeRecord);
	    itemRecordList.Add(timeTrialRecord);
	    itemRecordList.Add(timeAttackRecord);

		// A copy is passed because the list overload clears itemRecordList before adding from its
		// argument; passing itemRecordList itself would leave it empty.
		Fresh(new List<HighScoreRecord>(itemRecordList));
	}
	
	
	public void Fresh(List<HighScoreRecord> records)
	{
		Init();
		itemRecordList.Clear();
		itemRecordList.AddRange(records);
		
		totalScore=0;
		playerName=emptyScoreString;
		
		// Slots beyond the shorter of the two lists are left untouched. A null record or a score
		// of -1 shows the placeholder and adds nothing to the total.
		for(int i=0;i<records.Count && i<scoreTextMeshList.Count;i++)
		{
			if(records[i]!=null && records[i].score!=-1)
			{
				// Each valid record overwrites the name, so the name shown comes from the last
				// filled slot.
				playerName=records[i].playerName;
				scoreTextMeshList[i].text=records[i].score.ToString();
				totalScore+=records[i].score;
			}
			else
			{
				scoreTextMeshList[i].text=emptyScoreString;
			}
			
		}

		// If no slot had a record, the name and the total both show the placeholder instead of a 0
		// total.
		if(!playerName.Equals(emptyScoreString))
		{
			nameTextMesh.text=playerName;		
			totalScoreTextMesh.text=totalScore.ToString();	
		}
		else
		{
			nameTextMesh.text=emptyScoreString;		
			totalScoreTextMesh.text=emptyScoreString;	
		}
	}
	
}
