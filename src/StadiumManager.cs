/// <summary>
/// SKELETON: signatures only, filled by the game-state work.
/// </summary>
public static class StadiumManager
{
	public static int GetStadiumForTournamentMatch() { throw new System.NotImplementedException(); }
	public static int GetStadiumForQuickMatch() { throw new System.NotImplementedException(); }
	public static void SetNextStadiumForTournamentMatch() { throw new System.NotImplementedException(); }
	public static void SetNextStadiumForQuickMatch() { throw new System.NotImplementedException(); }
	public static void SetRandomStadiumForTournamentMatch() { throw new System.NotImplementedException(); }
	public static void SetRandomStadiumForQuickMatch() { throw new System.NotImplementedException(); }
	public static void ResetStadiumForTournamentMatch() { throw new System.NotImplementedException(); }
}
