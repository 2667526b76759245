using UnityEngine;

/// <summary>
/// SKELETON: signatures only, filled by the match-play work.
/// </summary>
public class Ball : MonoBehaviour
{
	public static bool IsBlocked;
	public static bool IsIntelligentShot;
	public static bool IsServed;
	public static Vector3 BounceSpotScale = new Vector3(0.3f, 0.3f, 0.3f);
	public Vector2 ballPos;
	public bool isOnGround;
	public GameObject bounceSpot;
	public Player playerReadyToPlay;

	public void Reset() { throw new System.NotImplementedException(); }
	public Vector3 _GetTarget() { throw new System.NotImplementedException(); }
	public static float TimeLeftToHit() { throw new System.NotImplementedException(); }
	public static void PlayerReadyToPlay(Player player) { throw new System.NotImplementedException(); }
	public static void Play(bool unused) { throw new System.NotImplementedException(); }
	public static void ModifyParams(bool modify, float angle, float quality, Vector3 target) { throw new System.NotImplementedException(); }
}
