/// <summary>
/// Kinds of value an achievement's condition measures, read by name from game data.
/// </summary>
public enum AchievementConditionValueType {
	Event,
	Index,
	Count,
	Score,
	Distance,
	Time,
	TimeLimit
}
