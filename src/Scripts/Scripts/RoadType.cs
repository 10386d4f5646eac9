/// <summary>
/// Road kinds, with Unidirection stored as 0 and Bidirection as 1.
/// </summary>
public enum RoadType {
	Unidirection = 0,
	Bidirection = 1
}
