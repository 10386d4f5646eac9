/// <summary>
/// A car's headlight setting: off, low beam or high beam.
/// </summary>
public enum BeamState {
	TurnOff = 0,
	LowBeam = 1,
	HighBeam = 2
}
