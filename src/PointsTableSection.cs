/// <summary>
/// The tab of stat columns shown in the tournament points table.
/// </summary>
public enum PointsTableSection
{
	Matches,
	MatchPoints,
	Sets,
	SmallPoints
}
