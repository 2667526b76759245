using System.Collections.Generic;

/// <summary>
/// SKELETON: signatures only, filled by the match-rules work.
/// </summary>
public static class MatchLogic
{
	public static bool setFinished;
	public static bool playerWasLastWhoServed = true;
	public static bool shouldShowAd;
	public static int PlayerScore;
	public static int OpponentScore;

	public static void Reset() { throw new System.NotImplementedException(); }
	public static int CurrentSet() { throw new System.NotImplementedException(); }
	public static Dictionary<string, object> GetMatchStateDictionary() { throw new System.NotImplementedException(); }
	public static Dictionary<string, object> GetEmptyMatchStateDictionary() { throw new System.NotImplementedException(); }
	public static void ResumeMatchStateFromDictionary(Dictionary<string, object> state) { throw new System.NotImplementedException(); }
	public static void PauseChallange() { throw new System.NotImplementedException(); }
	public static void ContinueChallange() { throw new System.NotImplementedException(); }
}
