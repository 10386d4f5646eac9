/// <summary>
/// Key for sorting high-score records; score is the only one.
/// </summary>
public enum HighScoreRecordSortOption {
	ByScore
}
