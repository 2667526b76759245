using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// SKELETON: signatures only, filled by the game-state work.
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

	public static void ToggleSound() { throw new System.NotImplementedException(); }
	private static Match quickMatch;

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
	/// Team A is the player's, team B the computer's.
	/// </summary>
	public static void CreateQuickMatch(Match match)
	{
		quickMatch = match;
	}

	public static void ResumeQuickMatch(Match match)
	{
		quickMatch = match;
	}

	public static Match CurrentPlayerMatchToBePlayed()
	{
		if (currentGameType == GameType.QuickMatch)
			return quickMatch;
		throw new System.NotImplementedException();
	}
	public static void CreateNewRandomTournament(bool random) { throw new System.NotImplementedException(); }
	public static TournamentStage CurrentGroupStage() { throw new System.NotImplementedException(); }
	public static string[] AllGroupNames() { throw new System.NotImplementedException(); }
	public static string PlayerTeamGroupName() { throw new System.NotImplementedException(); }
	public static List<TournamentParticipant> TournamentParticipantsForGroupName(string groupName) { throw new System.NotImplementedException(); }
	public static List<Match> TournamentMatchesForGroupName(string groupName) { throw new System.NotImplementedException(); }
	public static TournamentParticipant TournamentParticipantForTeam(Team team) { throw new System.NotImplementedException(); }
	public static bool CanProceedAfterMakingResultsForEarlierMatches() { throw new System.NotImplementedException(); }
	public static List<Match> TournamentMatchesForSemifinals() { throw new System.NotImplementedException(); }
	public static Match TournamentFinalMatch() { throw new System.NotImplementedException(); }
	public static bool GameOver() { throw new System.NotImplementedException(); }
	public static string NextMatch() { throw new System.NotImplementedException(); }
	public static bool IsTournamentStateSaved() { throw new System.NotImplementedException(); }
	public static void SaveTournamentState() { throw new System.NotImplementedException(); }
	public static void LoadSavedTournamentState() { throw new System.NotImplementedException(); }
	public static void DeleteSavedTournamentState() { throw new System.NotImplementedException(); }
}
