// The match scene's scoreboard: sets and points of the set in play, player first, and who serves.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public class MatchScoreboard : MonoBehaviour
	{
		void Update()
		{
			Dictionary<string, object> state = MatchLogic.GetMatchStateDictionary();
			GetComponent<TextMesh>().text = "sets " + state["playerSets"] + ":" + state["opponentSets"]
				+ "  set " + MatchLogic.CurrentSet() + ": " + MatchLogic.PlayerScore + ":" + MatchLogic.OpponentScore
				+ (MatchLogic.playerWasLastWhoServed ? "  (you serve)" : "  (opponent serves)");
		}
	}
}
