/// <summary>
/// Names the phases of a race: preparing, ready, running, paused and over.
/// </summary>
public enum GameState {
	Prepare,
	Ready,
	Runing,
	Pause,
	Over
}
