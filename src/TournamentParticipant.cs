using System;

/// <summary>
/// A team's row in a group table. Sorting puts the best first: points, then matches won, then
/// the sets ratio, then the small points ratio. Public properties, so it saves with the
/// tournament.
/// </summary>
public class TournamentParticipant : IComparable<TournamentParticipant>
{
	public Team team { get; set; }
	/// <summary>
	/// The group's name in the current stage; empty in the semifinals and the final.
	/// </summary>
	public string groupName { get; set; }
	public int points { get; set; }
	public int matchesWon { get; set; }
	public int matchesLost { get; set; }
	public int matchesWon_3_2 { get; set; }
	public int matchesLost_2_3 { get; set; }
	public int setsWon { get; set; }
	public int setsLost { get; set; }
	public int smallPointsScored { get; set; }
	public int smallPointsLost { get; set; }

	/// <summary>
	/// 3:0 and 3:1 give the winner 3 points, 3:2 gives 2 and the loser of a 2:3 gets 1.
	/// </summary>
	public void AddPointsForResult(int ownSets, int opponentSets)
	{
		if (ownSets == 3 && opponentSets < 2)
			points += 3;
		else if (ownSets == 3 && opponentSets == 2)
			points += 2;
		else if (ownSets == 2 && opponentSets == 3)
			points += 1;
	}

	public string MatchesWonString()
	{
		return matchesWon + " (" + matchesWon_3_2 + ")";
	}

	public string MatchesLostString()
	{
		return matchesLost + " (" + matchesLost_2_3 + ")";
	}

	public string SetsRatioString()
	{
		return RatioString(setsWon, setsLost);
	}

	public string SmallPointsRatioString()
	{
		return RatioString(smallPointsScored, smallPointsLost);
	}

	private static float Ratio(int won, int lost)
	{
		return lost == 0 ? (won == 0 ? 0 : float.MaxValue) : (float)won / lost;
	}

	private static string RatioString(int won, int lost)
	{
		if (lost == 0)
			return won == 0 ? "0.000" : "MAX";
		return ((float)won / lost).ToString("0.000", System.Globalization.CultureInfo.InvariantCulture);
	}

	public int CompareTo(TournamentParticipant other)
	{
		if (points != other.points)
			return other.points.CompareTo(points);
		if (matchesWon != other.matchesWon)
			return other.matchesWon.CompareTo(matchesWon);
		int sets = Ratio(other.setsWon, other.setsLost).CompareTo(Ratio(setsWon, setsLost));
		if (sets != 0)
			return sets;
		return Ratio(other.smallPointsScored, other.smallPointsLost).CompareTo(Ratio(smallPointsScored, smallPointsLost));
	}
}
