using UnityEngine;

/// <summary>
/// The hall (1 to 10) chosen for the next tournament match and for the next quick match, kept in
/// PlayerPrefs. A negative value means none is chosen yet.
/// </summary>
public static class StadiumManager
{
	public static int GetStadiumForTournamentMatch()
	{
		return PlayerPrefs.GetInt("tournamentStadium", -1);
	}

	public static int GetStadiumForQuickMatch()
	{
		return PlayerPrefs.GetInt("quickMatchStadium", -1);
	}

	public static void SetNextStadiumForTournamentMatch()
	{
		SetNext("tournamentStadium");
	}

	public static void SetNextStadiumForQuickMatch()
	{
		SetNext("quickMatchStadium");
	}

	public static void SetRandomStadiumForTournamentMatch()
	{
		PlayerPrefs.SetInt("tournamentStadium", Random.Range(1, 11));
	}

	public static void SetRandomStadiumForQuickMatch()
	{
		PlayerPrefs.SetInt("quickMatchStadium", Random.Range(1, 11));
	}

	/// <summary>
	/// After a finished match, so the next one gets a new random hall.
	/// </summary>
	public static void ResetStadiumForTournamentMatch()
	{
		PlayerPrefs.SetInt("tournamentStadium", -1);
	}

	// 10 wraps to 1.
	static void SetNext(string key)
	{
		int stadium = PlayerPrefs.GetInt(key, -1) + 1;
		if (stadium < 1 || stadium > 10)
			stadium = 1;
		PlayerPrefs.SetInt(key, stadium);
	}
}
