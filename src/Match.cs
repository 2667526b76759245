using System;

/// <summary>
/// One fixture. Set counts below zero mean the match has not been played. Matches are ordered by
/// date, so the first unplayed one in a sorted list is the next fixture. Public properties, so it
/// is saved with MatchData and the tournament state.
/// </summary>
public class Match : IComparable<Match>
{
	public Team teamA { get; set; }
	public Team teamB { get; set; }
	public int teamASetsWon { get; set; }
	public int teamBSetsWon { get; set; }
	public DateTime matchDate { get; set; }
	/// <summary>
	/// Letter of the group the match belongs to; empty for the semifinals and the final.
	/// </summary>
	public string groupName { get; set; }

	public Match()
	{
		teamASetsWon = -1;
		teamBSetsWon = -1;
		groupName = string.Empty;
	}

	public bool IsPlayed()
	{
		return teamASetsWon >= 0 && teamBSetsWon >= 0;
	}

	public string ResultString()
	{
		if (!IsPlayed())
			return "-";
		return teamASetsWon + ":" + teamBSetsWon;
	}

	public string TeamsGroupName()
	{
		return groupName;
	}

	public int CompareTo(Match other)
	{
		return matchDate.CompareTo(other.matchDate);
	}
}
