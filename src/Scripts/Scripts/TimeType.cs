/// <summary>
/// Day or night lighting of a race, written by name into high-score strings.
/// </summary>
public enum TimeType {
	Day,
	Night
}
