using UnityEngine;
using UnityEngine.SceneManagement;


public class PromotionSceneButtons : TouchLogic 
{
	public SpriteRenderer NextBnt;

	Color CurrColor;

    public override void touchBegan(string btnName)
    {
		switch (btnName)
		{
			case "Button":
				NextBtnFocused ();
				break;
			default:
				break;

		}
    }

    public override void touchEnded(string btnName)
    {
		//refresh graphics in case if another button is pressed
		RefreshGraphics ();
		// Opacity was restored above for every name, including unmatched ones.
		switch (btnName)
		{
			case "Button":
				BtnPressed ();
				break;
			default:
				break;

		}
    }

	void NextBtnFocused()
	{
		//set Color
		CurrColor = NextBnt.material.color;
		// Only alpha changes, so the button keeps its tint at 0.3 opacity until touchEnded
		// restores 1.0.
		CurrColor.a = 0.3f;
		//apply
		NextBnt.material.color = CurrColor;
	}


	void RefreshGraphics()
	{
		//set Color
		CurrColor = NextBnt.material.color;
		CurrColor.a = 1.0f;
		//apply
		NextBnt.material.color = CurrColor;

	}

	void BtnPressed()
	{
		//go to the table scene
		SceneManager.LoadScene ("TableScene");
	}
}
