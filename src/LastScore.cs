/// <summary>
/// How the last point was won, as booked in the players' statistics.
/// </summary>
public enum LastScore
{
	NONE,
	ATTACK,
	BLOCK,
	SERVE,
	OPPONENT_ERROR
}
