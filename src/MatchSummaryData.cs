/// <summary>
/// What the match summary screen shows: the match, and after it the per-set scores.
/// </summary>
public class MatchSummaryData
{
	public Match match;
	/// <summary>
	/// False before the match (the pre-match screen), true after it.
	/// </summary>
	public bool matchFinished;
	public int numOfSetsPlayed;
	public int[] teamASetsResult;
	public int[] teamBSetsResult;
}
