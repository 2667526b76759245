using UnityEngine;

/// <summary>
/// SKELETON: signatures only, filled by the match-play work.
/// </summary>
public class Crosshair : MonoBehaviour
{
	public static Vector3 Target;
	public Player targetPlayer;
	public bool targetSet;
	public bool isDragging;
	public Transform targetTr;

	public static Crosshair GetInstance() { throw new System.NotImplementedException(); }
}
