/// <summary>
/// The two racing scenes, written by name into high-score strings.
/// </summary>
public enum SceneType {
	City,
	Desert
}
