/*
 * Saves and restores an unfinished match in one of two slots, quick match and tournament match,
 * each a binary SharpSerializer file under Application.persistentDataPath. Saving bundles the
 * caller's match-state dictionary with the current match, difficulty, ball material name and set
 * lengths from GameControl. Loading pushes those settings back into GameControl and returns the
 * dictionary, or null when no file exists. QuickMatchString reads the quick slot only to label it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Polenter.Serialization;

public class MatchSerializer : MonoBehaviour 
{
	public static bool IsQuickMatchSaved()
	{
		if(File.Exists(Application.persistentDataPath + "/QuickMatchData.bin"))
			return true;
		return false;
	}

	public static bool IsTournamentMatchSaved()
	{
		if(File.Exists(Application.persistentDataPath + "/TournamentMatchData.bin"))
			return true;
		return false;
	}

	public static void DeleteSavedQuickMatch()
	{
		if(File.Exists(Application.persistentDataPath + "/QuickMatchData.bin"))
		{
			File.Delete(Application.persistentDataPath + "/QuickMatchData.bin");
		}
	}

	public static void DeleteSavedTournamentMatch()
	{
		if(File.Exists(Application.persistentDataPath + "/TournamentMatchData.bin"))
		{
			File.Delete(Application.persistentDataPath + "/TournamentMatchData.bin");
		}
	}

	/// <summary>
	/// FileMode.Create truncates an existing save, so each call replaces the slot.
	/// </summary>
	public static void SaveQuickMatch(Dictionary<string, object> d)
	{
		SharpSerializer serializer = new SharpSerializer(true);
		FileStream file = File.Open(Application.persistentDataPath + "/QuickMatchData.bin", FileMode.Create);

		MatchData matchData = new MatchData();
		matchData.match = GameControl.CurrentPlayerMatchToBePlayed();
		matchData.difficulty = GameControl.quickMatchDifficulty;
		matchData.matchData = d;
		matchData.ballMaterialName = GameControl.ballMaterial.name;
		matchData.setLength = GameControl.setLength;
		matchData.tieBreakLength = GameControl.tieBreakLength;

		serializer.Serialize(matchData, file);
		file.Close();
	}

	public static void SaveTournamentMatch(Dictionary<string, object> d)
	{
		SharpSerializer serializer = new SharpSerializer(true);
		FileStream file = File.Open(Application.persistentDataPath + "/TournamentMatchData.bin", FileMode.Create);
		
		MatchData matchData = new MatchData();
		matchData.match = GameControl.CurrentPlayerMatchToBePlayed();
		matchData.difficulty = GameControl.tournamentDifficulty;
		matchData.matchData = d;
		matchData.ballMaterialName = GameControl.ballMaterial.name;
		matchData.setLength = GameControl.setLength;
		matchData.tieBreakLength = GameControl.tieBreakLength;

		serializer.Serialize(matchData, file);
		file.Close();
	}

	public static Dictionary<string, object> LoadQuickMatch()
	{
		if(File.Exists(Application.persistentDataPath + "/QuickMatchData.bin"))
		{
			SharpSerializer deserializer = new SharpSerializer(true);
			MatchData matchData;
			// The file is closed even when a broken save makes Deserialize throw.
			using(FileStream file = File.Open(Application.persistentDataPath + "/QuickMatchData.bin", FileMode.Open))
				matchData = (MatchData)deserializer.Deserialize(file);

			// A null result returns null before any GameControl setting changes.
			if(matchData==null)
				return null;

			GameControl.quickMatchDifficulty = matchData.difficulty;
			GameControl.ResumeQuickMatch(matchData.match);
			// The restored match's teamA is taken as the player's team.
			GameControl.playerTeamId = matchData.match.teamA.id;
			GameControl.ChangeBallMaterialTo(matchData.ballMaterialName);
			GameControl.setLength = matchData.setLength;
			// Set lengths other than 25, 16 or 10 fall back to 25, and tie-break lengths other
			// than 15, 10 or 7 fall back to 15; a stored 0 becomes 25 and 15.
			if(GameControl.setLength != 25 && GameControl.setLength != 16 && GameControl.setLength != 10)
				GameControl.setLength = 25;

			GameControl.tieBreakLength = matchData.tieBreakLength;
			if(GameControl.tieBreakLength != 15 && GameControl.tieBreakLength != 10 && GameControl.tieBreakLength != 7)
				GameControl.tieBreakLength = 15;

			return matchData.matchData;
		}
		return null;
	}

	public static Dictionary<string, object> LoadTournamentMatch()
	{
		if(File.Exists(Application.persistentDataPath + "/TournamentMatchData.bin"))
		{
			SharpSerializer deserializer = new SharpSerializer(true);
			MatchData matchData;
			// The file is closed even when a broken save makes Deserialize throw.
			using(FileStream file = File.Open(Application.persistentDataPath + "/TournamentMatchData.bin", FileMode.Open))
				matchData = (MatchData)deserializer.Deserialize(file);

			if(matchData==null)
				return null;

			// Unlike the quick slot, this load does not resume the match or set the player's team;
			// it restores difficulty, ball material and set lengths and returns the state.
			GameControl.tournamentDifficulty = matchData.difficulty;
			GameControl.ChangeBallMaterialTo(matchData.ballMaterialName);

			// A stored set count of 3 or more for either team is reset to 0.
			if(matchData.match.teamASetsWon>=3)
				matchData.match.teamASetsWon = 0;
			if(matchData.match.teamBSetsWon>=3)
				matchData.match.teamBSetsWon = 0;

			// If either side's set count in the state dictionary is 3 or more, the whole state is
			// replaced by an empty one; both keys must hold boxed ints or the cast throws.
			if((int)matchData.matchData["playerSets"] >= 3)
				matchData.matchData = MatchLogic.GetEmptyMatchStateDictionary();
			if((int)matchData.matchData["opponentSets"] >= 3)
				matchData.matchData = MatchLogic.GetEmptyMatchStateDictionary();

			GameControl.setLength = matchData.setLength;
			if(GameControl.setLength != 25 && GameControl.setLength != 16 && GameControl.setLength != 10)
				GameControl.setLength = 25;

			GameControl.tieBreakLength = matchData.tieBreakLength;
			if(GameControl.tieBreakLength != 15 && GameControl.tieBreakLength != 10 && GameControl.tieBreakLength != 7)
				GameControl.tieBreakLength = 15;

			return matchData.matchData;
		}
		return null;
	}

	/// <summary>
	/// Reads the quick save without applying it to GameControl and returns both teams' display
	/// names joined with " vs ".
	/// </summary>
	public static string QuickMatchString()
	{
		if(File.Exists(Application.persistentDataPath + "/QuickMatchData.bin"))
		{
			SharpSerializer deserializer = new SharpSerializer(true);
			MatchData matchData;
			// The file is closed even when a broken save makes Deserialize throw.
			using(FileStream file = File.Open(Application.persistentDataPath + "/QuickMatchData.bin", FileMode.Open))
				matchData = (MatchData)deserializer.Deserialize(file);
			
			if(matchData==null)
				return null;
			
			return matchData.match.teamA.StateToDisplay() + " vs " + matchData.match.teamB.StateToDisplay();
		}
		return null;
	}
}
