/// <summary>
/// Match phase: rally in play, or one side about to serve.
/// </summary>
public enum GameState
{
	NORMAL,
	SERVE_PLAYER,
	SERVE_OPPONENT
}
