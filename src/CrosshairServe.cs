using UnityEngine;

/// <summary>
/// SKELETON: signatures only, filled by the match-play work.
/// </summary>
public class CrosshairServe : MonoBehaviour
{
	public static Vector3 Target;
}
