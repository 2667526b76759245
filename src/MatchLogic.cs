using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rules of the match in play, from the player's point of view: rally scoring, a set won at
/// GameControl.setLength points (the fifth at tieBreakLength) with a two-point lead, best of five,
/// the rally's winner serves next. Each point is booked in the players' statistics.
/// </summary>
public static class MatchLogic
{
	/// <summary>
	/// True from the last point of a set until the next serve is hit; meanwhile CurrentSet already
	/// names the next set.
	/// </summary>
	public static bool setFinished;
	public static bool playerWasLastWhoServed = true;
	public static bool shouldShowAd;
	public static int PlayerScore;
	public static int OpponentScore;

	private static int playerSets, opponentSets;
	private static List<int> playerSetScore = new List<int>();
	private static List<int> opponentSetScore = new List<int>();

	public static void Reset() {
		setFinished = false;
		playerWasLastWhoServed = true;
		shouldShowAd = false;
		PlayerScore = 0;
		OpponentScore = 0;
		playerSets = 0;
		opponentSets = 0;
		playerSetScore = new List<int>();
		opponentSetScore = new List<int>();
	}

	/// <summary>
	/// 1-based set number; after the fifth set it stays 5.
	/// </summary>
	public static int CurrentSet() {
		return Mathf.Min(playerSets + opponentSets + 1, 5);
	}

	public static int PointsToWinSet() {
		return CurrentSet() == 5 ? GameControl.tieBreakLength : GameControl.setLength;
	}

	/// <summary>
	/// Ends a rally. how tells what lastHitter did: SERVE, ATTACK or BLOCK won the point for his
	/// team, OPPONENT_ERROR means he lost it for his own (out, net, a ball left on his side).
	/// </summary>
	public static void PointScored(BaseTeam scorer, Player lastHitter, LastScore how) {
		if (lastHitter != null && lastHitter.Stats != null) {
			switch (how) {
			case LastScore.SERVE: lastHitter.Stats.addServeWin(1); break;
			case LastScore.ATTACK: lastHitter.Stats.addAttackWin(1); break;
			case LastScore.BLOCK: lastHitter.Stats.addBlockWin(1); break;
			case LastScore.OPPONENT_ERROR: lastHitter.Stats.addOpponentError(1); break;
			}
		}

		bool playerScored = scorer == PlayerTeam.GetInstance();
		if (playerScored) {
			PlayerScore++;
		} else {
			OpponentScore++;
		}
		playerWasLastWhoServed = playerScored;

		Judge judge = Object.FindObjectOfType<Judge>();
		if (judge != null) {
			if (playerScored) {
				judge.PlayerScored();
			} else {
				judge.OpponentScored();
			}
		}
		Events.OnEvent(EventName.SCORE_CHANGED, scorer);

		if (Mathf.Max(PlayerScore, OpponentScore) < PointsToWinSet() || Mathf.Abs(PlayerScore - OpponentScore) < 2) {
			return;
		}
		FinishSet(playerScored);
	}

	private static void FinishSet(bool playerWon) {
		int setNumber = CurrentSet();
		playerSetScore.Add(PlayerScore);
		opponentSetScore.Add(OpponentScore);
		if (playerWon) {
			playerSets++;
		} else {
			opponentSets++;
		}
		string score = ScoreInTeamOrder(PlayerScore, OpponentScore);
		PlayerScore = 0;
		OpponentScore = 0;
		setFinished = true;
		PlayerTeam.GetInstance().StartNewSet();
		OtherTeam.GetInstance().StartNewSet();

		Match match = GameControl.CurrentPlayerMatchToBePlayed();
		string teamA = match.teamA.StateToDisplay().ToUpper();
		string teamB = match.teamB.StateToDisplay().ToUpper();
		// Any purchase removes the ads; otherwise one is due after every second set and at the end.
		bool matchOver = playerSets == 3 || opponentSets == 3;
		shouldShowAd = !StoreAssets.PurchasedAnything() && (matchOver || (playerSets + opponentSets) % 2 == 0);

		if (!matchOver) {
			GameManager.ShowSetFinishedModal(score, TextManager.Get("Set").ToUpper() + " " + setNumber, teamA, teamB);
			return;
		}
		Events.OnEvent(EventName.MATCH_ENDED, MatchResultDictionary());
		string title = TextManager.Get(playerSets == 3 ? "ZWYCIĘSTWO" : "PORAŻKA").ToUpper();
		GameManager.ShowGameFinishedModal(ScoreInTeamOrder(playerSets, opponentSets), title, teamA, teamB);
	}

	/// <summary>
	/// "player - opponent" turned into the screen's team A - team B order.
	/// </summary>
	private static string ScoreInTeamOrder(int player, int opponent) {
		Match match = GameControl.CurrentPlayerMatchToBePlayed();
		if (match.teamA.id == GameControl.playerTeamId) {
			return player + " - " + opponent;
		}
		return opponent + " - " + player;
	}

	/// <summary>
	/// What MATCH_ENDED carries and GameManager.MatchFinished reads.
	/// </summary>
	private static Dictionary<string, object> MatchResultDictionary() {
		int totalPlayer = 0, totalOpponent = 0;
		foreach (int points in playerSetScore) totalPlayer += points;
		foreach (int points in opponentSetScore) totalOpponent += points;
		var d = new Dictionary<string, object>();
		d.Add("playerSets", playerSets);
		d.Add("opponentSets", opponentSets);
		d.Add("totalPlayerScore", totalPlayer);
		d.Add("totalOpponentScore", totalOpponent);
		d.Add("playerSetScore", new List<int>(playerSetScore));
		d.Add("opponentSetScore", new List<int>(opponentSetScore));
		return d;
	}

	/// <summary>
	/// The match as it stands, for "save and exit": the result dictionary plus the current set's
	/// score and who serves.
	/// </summary>
	public static Dictionary<string, object> GetMatchStateDictionary() {
		Dictionary<string, object> d = MatchResultDictionary();
		d.Add("playerScore", PlayerScore);
		d.Add("opponentScore", OpponentScore);
		d.Add("playerWasLastWhoServed", playerWasLastWhoServed);
		return d;
	}

	public static Dictionary<string, object> GetEmptyMatchStateDictionary() {
		var d = new Dictionary<string, object>();
		d.Add("playerSets", 0);
		d.Add("opponentSets", 0);
		d.Add("totalPlayerScore", 0);
		d.Add("totalOpponentScore", 0);
		d.Add("playerSetScore", new List<int>());
		d.Add("opponentSetScore", new List<int>());
		d.Add("playerScore", 0);
		d.Add("opponentScore", 0);
		d.Add("playerWasLastWhoServed", true);
		return d;
	}

	public static void ResumeMatchStateFromDictionary(Dictionary<string, object> state) {
		Reset();
		if (state == null) {
			return;
		}
		playerSets = (int)state["playerSets"];
		opponentSets = (int)state["opponentSets"];
		playerSetScore = new List<int>((List<int>)state["playerSetScore"]);
		opponentSetScore = new List<int>((List<int>)state["opponentSetScore"]);
		PlayerScore = (int)state["playerScore"];
		OpponentScore = (int)state["opponentScore"];
		playerWasLastWhoServed = (bool)state["playerWasLastWhoServed"];
	}

	/// <summary>
	/// Called as the pause menu opens and closes. Nothing in the game asks for a challenge (a review
	/// of the last call), so there is none to hold.
	/// </summary>
	public static void PauseChallange() {
	}

	public static void ContinueChallange() {
	}
}
