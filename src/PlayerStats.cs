using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SKELETON: signatures only, filled by the match-rules work.
/// </summary>
public class PlayerStats : MonoBehaviour
{
	public Button changeBtn;
	public string PlayerName { set { } }
	public string Points { set { } }
	public string Attack { set { } }
	public string Block { set { } }
	public string Serve { set { } }
	public string Errors { set { } }
}
