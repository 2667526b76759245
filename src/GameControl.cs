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
	public static void ChangeBallMaterialTo(int ball) { throw new System.NotImplementedException(); }
	public static void ChangeBallMaterialTo(string materialName) { throw new System.NotImplementedException(); }
	public static void CreateQuickMatch(Match match) { throw new System.NotImplementedException(); }
	public static void ResumeQuickMatch(Match match) { throw new System.NotImplementedException(); }
	public static Match CurrentPlayerMatchToBePlayed() { throw new System.NotImplementedException(); }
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
