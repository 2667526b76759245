using UnityEngine;

/// <summary>
/// SKELETON: signatures only, filled by the match-play work.
/// </summary>
public class CrosshairDefense : MonoBehaviour
{
	public Player targetPlayer;
	public bool allowed;
	public Bounds inputBounds;

	public bool IsVisible() { throw new System.NotImplementedException(); }
	public void Show() { throw new System.NotImplementedException(); }
	public void Hide() { throw new System.NotImplementedException(); }
}
