/// <summary>
/// Stages of the tournament in the order they are played.
/// </summary>
public enum TournamentStage
{
	FirstGroupStage,
	SecondGroupStage,
	ThirdGroupStage,
	Semifinals,
	Final
}
