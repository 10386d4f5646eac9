/*
 * One high-score entry: mode, scene, time of day, score and player name. ToString joins them with
 * '|' and Parse splits them back.
 */
using System;

[System.Serializable]
public class HighScoreRecord {

	const char separator='|';

	public GameMode gameMode;
	public SceneType sceneType;
	public TimeType timeType;
	public string playerName=string.Empty;
	public int score=-1;

	//gameMode|sceneType|timeType|score|playerName (the name last, so it may hold the separator)
	public override string ToString(){
		return gameMode.ToString()+separator+sceneType.ToString()+separator+timeType.ToString()+separator+score.ToString()+separator+playerName;
	}

	//an empty or bad string gives a record with score -1
	public static HighScoreRecord Parse(string str){
		HighScoreRecord record=new HighScoreRecord();
		if(string.IsNullOrEmpty(str)){
			return record;
		}
		// A limit of 5 keeps the name whole: "Casual|City|Night|1200|A|B" gives the name "A|B".
		string[] parts=str.Split(new char[]{separator},5);
		int tempScore;
		// Enum names must match exactly, and numeric text fails IsDefined.
		if(parts.Length<5
		   || !Enum.IsDefined(typeof(GameMode),parts[0])
		   || !Enum.IsDefined(typeof(SceneType),parts[1])
		   || !Enum.IsDefined(typeof(TimeType),parts[2])
		   || !int.TryParse(parts[3],out tempScore)){
			return record;
		}
		record.gameMode=(GameMode)Enum.Parse(typeof(GameMode),parts[0]);
		record.sceneType=(SceneType)Enum.Parse(typeof(SceneType),parts[1]);
		record.timeType=(TimeType)Enum.Parse(typeof(TimeType),parts[2]);
		record.score=tempScore;
		record.playerName=parts[4];
		return record;
	}
}
