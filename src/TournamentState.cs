using System.Collections.Generic;

/// <summary>
/// What GameControl saves of a tournament: the stage being played with its tables and fixtures,
/// and the player's choices for it. Public get/set properties, because the serializer saves
/// properties only.
/// </summary>
public class TournamentState
{
	public TournamentStage stage { get; set; }
	/// <summary>
	/// The current stage's table rows, each with its group's name (empty in the semifinals and the
	/// final).
	/// </summary>
	public List<TournamentParticipant> participants { get; set; }
	/// <summary>
	/// The current stage's matches.
	/// </summary>
	public List<Match> matches { get; set; }
	public byte playerTeamId { get; set; }
	public int difficulty { get; set; }
	public int setLength { get; set; }
	public int tieBreakLength { get; set; }
	public bool gameOverHasBeenShowed { get; set; }
}
