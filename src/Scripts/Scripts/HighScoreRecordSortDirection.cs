/// <summary>
/// Order for sorting high-score records: decreasing or increasing.
/// </summary>
public enum HighScoreRecordSortDirection {
	Decrease,
	Increase
}
