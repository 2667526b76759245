/// <summary>
/// Which team the quick-match team screen is choosing. The player's team comes first.
/// </summary>
public enum QuickMatchSelection
{
	PlayerTeamSelection,
	ComputerTeamSelection
}
