/*
 * Holds one achievement's definition and progress. Parse builds a record from an achievement data
 * item. ToShortString and ShortParse carry only the id, display order and two flags to and from a
 * colon-separated string. An achievementId of -1 marks a record that came from missing data or a
 * bad string.
 */
using System;
using GameDataEditor;

[System.Serializable]
public class AchievementRecord {

	const char separator=':';

	public int achievementId=-1;
	public int showOrderId;
	public string name=string.Empty;
	public string description=string.Empty;
	public string conditionDescription=string.Empty;
	public AchievementType achievementType;
	public AchievementConditionValueType valueType;
	public float conditionValue;
	public int awardCoins;
	public bool completeFlag=false;
	public bool hasGetFlag=false;

	//from the GDE "AchievementList" item "Achievement"+showOrderId
	public static AchievementRecord Parse(int showOrderId,GDEAchievementListData data){
		AchievementRecord record=new AchievementRecord();
		record.showOrderId=showOrderId;
		if(data==null){
			return record;
		}
		// The id is the display order itself.
		record.achievementId=showOrderId;
		record.name=data.name ?? string.Empty;
		record.description=data.description ?? string.Empty;
		record.conditionDescription=data.conditionDescription ?? string.Empty;
		// Enum.IsDefined with a string needs an exact, case-sensitive member name, so numeric or
		// unknown text is rejected and the type keeps its default, the enum's first member.
		if(data.type!=null && Enum.IsDefined(typeof(AchievementType),data.type)){
			record.achievementType=(AchievementType)Enum.Parse(typeof(AchievementType),data.type);
		}
		if(data.valueType!=null && Enum.IsDefined(typeof(AchievementConditionValueType),data.valueType)){
			record.valueType=(AchievementConditionValueType)Enum.Parse(typeof(AchievementConditionValueType),data.valueType);
		}
		record.conditionValue=data.conditionValue;
		record.awardCoins=data.awardCoins;
		return record;
	}

	//achievementId:showOrderId:completeFlag:hasGetFlag (no ',' : records are joined with ',')
	public string ToShortString(){
		// For id 3, order 3, completed and not yet collected, this gives "3:3:1:0".
		return achievementId.ToString()+separator+showOrderId.ToString()+separator+(completeFlag?1:0)+separator+(hasGetFlag?1:0);
	}

	//a bad entry gives achievementId -1
	public static AchievementRecord ShortParse(string str){
		AchievementRecord record=new AchievementRecord();
		if(string.IsNullOrEmpty(str)){
			return record;
		}
		string[] parts=str.Split(separator);
		int id,order,complete,hasGet;
		// The order must be at least 1. Any flag number other than 1 reads as false, so "3:3:2:0"
		// gives an incomplete record.
		if(parts.Length!=4
		   || !int.TryParse(parts[0],out id)
		   || !int.TryParse(parts[1],out order)
		   || !int.TryParse(parts[2],out complete)
		   || !int.TryParse(parts[3],out hasGet)
		   || order<1){
			return record;
		}
		record.achievementId=id;
		record.showOrderId=order;
		record.completeFlag=complete==1;
		record.hasGetFlag=hasGet==1;
		return record;
	}
}
