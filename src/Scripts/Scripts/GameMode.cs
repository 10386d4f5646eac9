/// <summary>
/// The six game modes, written by name into high-score strings.
/// </summary>
public enum GameMode {
	OneWayFourLane,
	TwoWayFourLane,
	Challenge,
	TimeTrial,
	TimeAttack,
	Casual
}
