using System.Collections.Generic;

/// <summary>
/// A match saved with "save and exit", written by MatchSerializer. Public get/set properties,
/// because the serializer saves properties only.
/// </summary>
public class MatchData
{
	public Match match { get; set; }
	public int difficulty { get; set; }
	public Dictionary<string, object> matchData { get; set; }
	public string ballMaterialName { get; set; }
	public int setLength { get; set; }
	public int tieBreakLength { get; set; }
}
