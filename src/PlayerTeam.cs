using UnityEngine;

/// <summary>
/// SKELETON: signatures only, filled by the match-play work.
/// </summary>
public class PlayerTeam : BaseTeam
{
	public static PlayerTeam GetInstance() { throw new System.NotImplementedException(); }
	public static void Serve() { throw new System.NotImplementedException(); }
	public static void ResetPlayers() { throw new System.NotImplementedException(); }
	public static void SwitchPlayers() { throw new System.NotImplementedException(); }
	public static void RevertPlayers() { throw new System.NotImplementedException(); }
	public static bool ContainsPoint(Vector3 point) { throw new System.NotImplementedException(); }
}
