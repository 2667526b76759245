/// <summary>
/// SKELETON: signatures only, filled by the match-rules work.
/// </summary>
public class BasePlayer
{
	public Stats Stats;
	public string PlayerName;
	public bool ReservePlayer { get; set; }
	public bool IsAvailableChanges;
}
