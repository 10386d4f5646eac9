/// <summary>
/// Garage views: overview, detail, wheel customising and body colour customising.
/// </summary>
public enum GarageState {
	Overview,
	Detail,
	WheelCustom,
	BodyColorCustom
}
