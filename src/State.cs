/// <summary>
/// Five game states: Pause, Playing, GameOver, Loading and Continue.
/// </summary>
public enum State {
	Pause,
	Playing,
	GameOver,
	Loading,
	Continue
}
