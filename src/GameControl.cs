using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Polenter.Serialization;

/// <summary>
/// The game's state between scenes: the mode being played and the player's choices, the quick
/// match, and the tournament (stage, group tables and fixtures), which is saved to a file so it
/// can be continued from the main menu.
/// The tournament has 24 teams: four groups of six (A to D, four go on), two groups of eight
/// (E, F, three go on), two groups of three (G, H, two go on), the semifinals and the final.
/// </summary>
public static class GameControl
{
	public static GameType currentGameType;
	public static byte playerTeamId = 1;
	public static int quickMatchDifficulty = GameManager.NORMAL;
	public static int tournamentDifficulty = GameManager.NORMAL;
	public static int setLength = 25;
	public static int tieBreakLength = 15;
	public static MatchSummaryData matchSummaryData;
	public static PromotionData promotionData;
	public static string sceneBeforeShop = "MainMenuScene";
	public static string shopFirstItemId = string.Empty;
	public static string sceneBeforeNamesEditor = "MainMenuScene";
	public static string namesEditor_firstCountry;
	public static Material ballMaterial;
	public static bool gameOverHasBeenShowed;

	private static Match quickMatch;
	private static TournamentState tournament;

	private static string SavePath
	{
		get { return Application.persistentDataPath + "/TournamentData.bin"; }
	}

	/// <summary>
	/// Flips the SoundDisabled pref. The music is faded out before it is disabled, because its
	/// tweens do nothing once it is.
	/// </summary>
	public static void ToggleSound()
	{
		bool disable = PlayerPrefs.GetInt("SoundDisabled") == 0;
		if (disable)
			BackgroundMusic.Stop();
		PlayerPrefs.SetInt("SoundDisabled", disable ? 1 : 0);
		PlayerPrefs.Save();
		SoundManager.SetDisabled(disable);
		BackgroundMusic.SetDisabled(disable);
		if (!disable)
			BackgroundMusic.PlayMenu();
	}

	/// <summary>
	/// Balls 1 to 5; the material's name ends in the ball's digit.
	/// </summary>
	public static void ChangeBallMaterialTo(int ball)
	{
		ChangeBallMaterialTo("ball" + ball);
	}

	public static void ChangeBallMaterialTo(string materialName)
	{
		ballMaterial = Resources.Load<Material>("Materials/" + materialName);
		ballMaterial.name = materialName;
	}

	/// <summary>
	/// Team A is the player's, team B the computer's. A fresh quick match replaces the saved one.
	/// </summary>
	public static void CreateQuickMatch(Match match)
	{
		quickMatch = match;
		MatchSerializer.DeleteSavedQuickMatch();
	}

	public static void ResumeQuickMatch(Match match)
	{
		quickMatch = match;
	}

	/// <summary>
	/// The quick match, or the tournament's first unplayed match of the player's team (the same
	/// object the tables hold, so the result written into it counts). Null when the player's team
	/// has no match left in the stage.
	/// </summary>
	public static Match CurrentPlayerMatchToBePlayed()
	{
		if (currentGameType == GameType.QuickMatch)
			return quickMatch;
		if (tournament == null)
			return null;
		foreach (Match match in SortedMatches())
		{
			if (!match.IsPlayed() && IsPlayerMatch(match))
				return match;
		}
		return null;
	}

	/// <summary>
	/// Starts a tournament for the player's team and saves it. false takes the official draw from
	/// Resources/MatchesData as it is; true renumbers the teams first, so the same fixtures put
	/// them into other groups.
	/// </summary>
	public static void CreateNewRandomTournament(bool random)
	{
		TeamsDataXMLLoader teamsLoader = new TeamsDataXMLLoader();
		teamsLoader.LoadTeamsDataFromXML();
		if (random)
			teamsLoader.MakeRandom();

		MatchDataXMLLoader matchesLoader = new MatchDataXMLLoader();
		matchesLoader.LoadMatchDataFromXML(teamsLoader.teamsList);
		// Ids 1-6 play in group A, 7-12 in B, 13-18 in C and 19-24 in D.
		foreach (Match match in matchesLoader.matchList)
			match.groupName = ((char)('A' + (match.teamA.id - 1) / 6)).ToString();

		tournament = new TournamentState();
		StartStage(TournamentStage.FirstGroupStage, matchesLoader.matchList);
		gameOverHasBeenShowed = false;
		// A match left unfinished in an earlier tournament must not be resumed in this one.
		MatchSerializer.DeleteSavedTournamentMatch();
		SaveTournamentState();
	}

	public static TournamentStage CurrentGroupStage()
	{
		return tournament == null ? TournamentStage.FirstGroupStage : tournament.stage;
	}

	/// <summary>
	/// The current stage's group names in order, e.g. A to D in the first stage.
	/// </summary>
	public static string[] AllGroupNames()
	{
		SortedSet<string> names = new SortedSet<string>();
		foreach (TournamentParticipant participant in tournament.participants)
			names.Add(participant.groupName);
		return new List<string>(names).ToArray();
	}

	/// <summary>
	/// The player's group, or the first group once the player's team is out.
	/// </summary>
	public static string PlayerTeamGroupName()
	{
		foreach (TournamentParticipant participant in tournament.participants)
		{
			if (participant.team.id == playerTeamId)
				return participant.groupName;
		}
		return AllGroupNames()[0];
	}

	public static List<TournamentParticipant> TournamentParticipantsForGroupName(string groupName)
	{
		return tournament.participants.FindAll(x => x.groupName == groupName);
	}

	public static List<Match> TournamentMatchesForGroupName(string groupName)
	{
		return tournament.matches.FindAll(x => x.groupName == groupName);
	}

	public static TournamentParticipant TournamentParticipantForTeam(Team team)
	{
		return tournament.participants.Find(x => x.team.id == team.id);
	}

	/// <summary>
	/// Makes the results of the computer teams' matches due before the player's next match. True
	/// only when there were none, so the player's match can be played now. When every match of the
	/// stage is played, the best teams go on to the next stage and its screen is loaded.
	/// </summary>
	public static bool CanProceedAfterMakingResultsForEarlierMatches()
	{
		bool madeResults = false;
		foreach (Match match in SortedMatches())
		{
			if (match.IsPlayed())
				continue;
			if (IsPlayerMatch(match))
			{
				if (madeResults)
					SaveTournamentState();
				return !madeResults;
			}
			MakeResult(match);
			madeResults = true;
		}

		if (tournament.stage != TournamentStage.Final)
			StartNextStage();
		SaveTournamentState();
		return false;
	}

	/// <summary>
	/// A new list of the two semifinals in playing order; null outside the semifinals.
	/// </summary>
	public static List<Match> TournamentMatchesForSemifinals()
	{
		if (tournament == null || tournament.stage != TournamentStage.Semifinals)
			return null;
		return SortedMatches();
	}

	/// <summary>
	/// Null before the final stage.
	/// </summary>
	public static Match TournamentFinalMatch()
	{
		if (tournament == null || tournament.stage != TournamentStage.Final)
			return null;
		return tournament.matches[0];
	}

	/// <summary>
	/// True once the player's team has not gone on to the current stage.
	/// </summary>
	public static bool GameOver()
	{
		return tournament.participants.Find(x => x.team.id == playerTeamId) == null;
	}

	public static string NextMatch()
	{
		Match match = CurrentPlayerMatchToBePlayed();
		if (match == null)
			return "-";
		return match.teamA.StateToDisplay() + " vs " + match.teamB.StateToDisplay();
	}

	public static bool IsTournamentStateSaved()
	{
		return File.Exists(SavePath);
	}

	public static void SaveTournamentState()
	{
		tournament.playerTeamId = playerTeamId;
		tournament.difficulty = tournamentDifficulty;
		tournament.setLength = setLength;
		tournament.tieBreakLength = tieBreakLength;
		tournament.gameOverHasBeenShowed = gameOverHasBeenShowed;

		SharpSerializer serializer = new SharpSerializer(true);
		FileStream file = File.Open(SavePath, FileMode.Create);
		serializer.Serialize(tournament, file);
		file.Close();
	}

	/// <summary>
	/// Does nothing when there is no save or it cannot be read.
	/// </summary>
	public static void LoadSavedTournamentState()
	{
		if (!IsTournamentStateSaved())
			return;
		SharpSerializer deserializer = new SharpSerializer(true);
		FileStream file = File.Open(SavePath, FileMode.Open);
		TournamentState saved = deserializer.Deserialize(file) as TournamentState;
		file.Close();
		if (saved == null)
			return;

		tournament = saved;
		playerTeamId = saved.playerTeamId;
		tournamentDifficulty = saved.difficulty;
		setLength = saved.setLength;
		tieBreakLength = saved.tieBreakLength;
		gameOverHasBeenShowed = saved.gameOverHasBeenShowed;

		// The summary screen reads the names file for the match it shows; a saved match is resumed
		// without that screen, so the next match's teams get their names here.
		Match next = CurrentPlayerMatchToBePlayed();
		if (next != null)
			PlayerNamesLoader.Load(new List<Team>() { next.teamA, next.teamB });
	}

	/// <summary>
	/// Deletes the tournament and its unfinished match.
	/// </summary>
	public static void DeleteSavedTournamentState()
	{
		if (IsTournamentStateSaved())
			File.Delete(SavePath);
		MatchSerializer.DeleteSavedTournamentMatch();
	}

	private static List<Match> SortedMatches()
	{
		List<Match> matches = new List<Match>(tournament.matches);
		matches.Sort();
		return matches;
	}

	private static bool IsPlayerMatch(Match match)
	{
		return match.teamA.id == playerTeamId || match.teamB.id == playerTeamId;
	}

	/// <summary>
	/// The stage's table has a row for each team in its matches, in the match's group.
	/// </summary>
	private static void StartStage(TournamentStage stage, List<Match> matches)
	{
		tournament.stage = stage;
		tournament.matches = matches;
		tournament.participants = new List<TournamentParticipant>();
		foreach (Match match in matches)
		{
			foreach (Team team in new Team[] { match.teamA, match.teamB })
			{
				if (TournamentParticipantForTeam(team) == null)
					tournament.participants.Add(new TournamentParticipant() { team = team, groupName = match.groupName });
			}
		}
	}

	private static void StartNextStage()
	{
		switch (tournament.stage)
		{
		case TournamentStage.FirstGroupStage:
			promotionData = new PromotionData()
			{
				promotionType = PromotionType.ToSecondStage,
				groupA = BestTeams("A", 4), groupB = BestTeams("B", 4), groupC = BestTeams("C", 4), groupD = BestTeams("D", 4)
			};
			// A's and B's four play in group E, C's and D's in F.
			List<Team> groupE = new List<Team>(promotionData.groupA);
			groupE.AddRange(promotionData.groupB);
			List<Team> groupF = new List<Team>(promotionData.groupC);
			groupF.AddRange(promotionData.groupD);
			StartStage(TournamentStage.SecondGroupStage, RoundRobin(new string[] { "E", "F" }, new List<Team>[] { groupE, groupF }));
			SceneManager.LoadScene("PromotionScene");
			break;
		case TournamentStage.SecondGroupStage:
			// The third stage mixes the groups: E's first and third with F's second in G, and the
			// other way round in H.
			List<Team> e = BestTeams("E", 3), f = BestTeams("F", 3);
			promotionData = new PromotionData() { promotionType = PromotionType.ToThirdStage, groupE = e, groupF = f };
			StartStage(TournamentStage.ThirdGroupStage, RoundRobin(new string[] { "G", "H" },
				new List<Team>[] { new List<Team>() { e[0], f[1], e[2] }, new List<Team>() { f[0], e[1], f[2] } }));
			SceneManager.LoadScene("PromotionScene");
			break;
		case TournamentStage.ThirdGroupStage:
			List<Team> g = BestTeams("G", 2), h = BestTeams("H", 2);
			DateTime day = NextMatchDay();
			// The groups' winners meet the other group's runners-up.
			StartStage(TournamentStage.Semifinals, new List<Match>()
			{
				new Match() { teamA = g[0], teamB = h[1], matchDate = day },
				new Match() { teamA = h[0], teamB = g[1], matchDate = day.AddHours(1) }
			});
			SceneManager.LoadScene("SemifinalsScene");
			break;
		case TournamentStage.Semifinals:
			List<Match> semifinals = SortedMatches();
			Match final = new Match() { teamA = Winner(semifinals[0]), teamB = Winner(semifinals[1]), matchDate = NextMatchDay() };
			StartStage(TournamentStage.Final, new List<Match>() { final });
			// A final without the player's team is played at once, so FinalScene shows its result.
			if (!IsPlayerMatch(final))
				MakeResult(final);
			SceneManager.LoadScene("FinalScene");
			break;
		}
	}

	private static List<Team> BestTeams(string groupName, int count)
	{
		List<TournamentParticipant> table = TournamentParticipantsForGroupName(groupName);
		table.Sort();
		return table.GetRange(0, count).ConvertAll(x => x.team);
	}

	private static Team Winner(Match match)
	{
		return match.teamBSetsWon > match.teamASetsWon ? match.teamB : match.teamA;
	}

	private static DateTime NextMatchDay()
	{
		List<Match> matches = SortedMatches();
		return matches[matches.Count - 1].matchDate.Date.AddDays(1).AddHours(10);
	}

	/// <summary>
	/// Every team of a group meets every other once, a round a day from the day after the last
	/// match, the day's matches an hour apart. An odd group gets a bye each round.
	/// </summary>
	private static List<Match> RoundRobin(string[] groupNames, List<Team>[] groups)
	{
		List<Match> matches = new List<Match>();
		DateTime day = NextMatchDay();
		for (int g = 0; g < groups.Length; g++)
		{
			List<Team> teams = new List<Team>(groups[g]);
			if (teams.Count % 2 == 1)
				teams.Add(null);
			int n = teams.Count;
			for (int round = 0; round < n - 1; round++)
			{
				for (int i = 0; i < n / 2; i++)
				{
					if (teams[i] != null && teams[n - 1 - i] != null)
						matches.Add(new Match() { teamA = teams[i], teamB = teams[n - 1 - i], groupName = groupNames[g],
							matchDate = day.AddDays(round).AddHours(g * n / 2 + i) });
				}
				// The first team stays, the others turn one place round.
				teams.Insert(1, teams[n - 1]);
				teams.RemoveAt(n);
			}
		}
		return matches;
	}

	/// <summary>
	/// A computer teams' match: each set goes to a team with a chance that grows with the square of
	/// its summed skill levels, to 25 points (15 in the fifth set) against a random score.
	/// </summary>
	private static void MakeResult(Match match)
	{
		float strengthA = Strength(match.teamA), strengthB = Strength(match.teamB);
		int setsA = 0, setsB = 0, pointsA = 0, pointsB = 0;
		while (setsA < 3 && setsB < 3)
		{
			int setPoints = setsA + setsB == 4 ? 15 : 25;
			int loserPoints = UnityEngine.Random.Range(setPoints / 2, setPoints - 1);
			if (UnityEngine.Random.value * (strengthA + strengthB) < strengthA)
			{
				setsA++;
				pointsA += setPoints;
				pointsB += loserPoints;
			}
			else
			{
				setsB++;
				pointsB += setPoints;
				pointsA += loserPoints;
			}
		}
		match.teamASetsWon = setsA;
		match.teamBSetsWon = setsB;

		TournamentParticipant a = TournamentParticipantForTeam(match.teamA);
		TournamentParticipant b = TournamentParticipantForTeam(match.teamB);
		AddResult(a, setsA, setsB, pointsA, pointsB);
		AddResult(b, setsB, setsA, pointsB, pointsA);
	}

	private static float Strength(Team team)
	{
		float levels = team.defenceLvl + team.attackLvl + team.blockLvl + team.serveLvl;
		return levels * levels;
	}

	private static void AddResult(TournamentParticipant participant, int ownSets, int opponentSets, int ownPoints, int opponentPoints)
	{
		if (ownSets > opponentSets)
			participant.matchesWon++;
		else
			participant.matchesLost++;
		if (ownSets == 3 && opponentSets == 2)
			participant.matchesWon_3_2++;
		if (ownSets == 2 && opponentSets == 3)
			participant.matchesLost_2_3++;
		participant.setsWon += ownSets;
		participant.setsLost += opponentSets;
		participant.smallPointsScored += ownPoints;
		participant.smallPointsLost += opponentPoints;
		participant.AddPointsForResult(ownSets, opponentSets);
	}
}
