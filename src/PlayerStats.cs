using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the statistics table: the setters write the row's texts.
/// </summary>
public class PlayerStats : MonoBehaviour
{
	public Button changeBtn;
	public Text nameText, pointsText, attackText, blockText, serveText, errorsText;

	public string PlayerName { set { nameText.text = value; } }
	public string Points { set { pointsText.text = value; } }
	public string Attack { set { attackText.text = value; } }
	public string Block { set { blockText.text = value; } }
	public string Serve { set { serveText.text = value; } }
	public string Errors { set { errorsText.text = value; } }
}
