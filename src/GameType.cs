/// <summary>
/// Which mode the menus started: a tournament or a single quick match.
/// </summary>
public enum GameType
{
	Tournament,
	QuickMatch
}
