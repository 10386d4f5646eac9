/// <summary>
/// Control schemes with fixed values 0 to 2: AllButtons, ButtonsAndGravity, AutoAcceleration.
/// </summary>
public enum ControlType {
	AllButtons = 0,
	ButtonsAndGravity = 1,
	AutoAcceleration = 2
}
