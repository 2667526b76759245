/// <summary>
/// One of a team's twelve players (six starters, six reserves) with the statistics booked for
/// him. The Player on court who stands for him carries the same Stats object.
/// </summary>
public class BasePlayer
{
	public Stats Stats;
	public string PlayerName;
	/// <summary>
	/// Off court. TeamManager swaps it at once when a substitution is queued.
	/// </summary>
	public bool ReservePlayer { get; set; }
	public bool IsAvailableChanges = true;
}
