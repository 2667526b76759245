using UnityEngine;
using UnityEngine.SceneManagement;


public class PlayerFinalVictoryButtons : TouchLogic 
{
	public SpriteRenderer ExitBtn;

	Color CurrColor;
    

    public override void touchBegan(string btnName)
    {
		//refresh graphics in case if another button is pressed
		RefreshGraphics ();
		switch (btnName)
		{
			case "Button":
				ExitBtnFocused ();
				break;
			default:
				break;

		}
    }

    public override void touchEnded(string btnName)
    {
		//refresh graphics in case if another button is pressed
		RefreshGraphics ();
		switch (btnName)
		{
			case "Button":
				BtnPressed ();
				break;
			default:
				break;

		}
    }

	void ExitBtnFocused()
	{
		//set Color
		CurrColor = ExitBtn.material.color;
		// Color is a struct, so the copy's alpha is set and written back; 0.3 dims the button.
		CurrColor.a = 0.3f;
		//apply
		ExitBtn.material.color = CurrColor;
	}


	void RefreshGraphics()
	{
		//set Color
		CurrColor = ExitBtn.material.color;
		CurrColor.a = 1.0f;
		//apply
		ExitBtn.material.color = CurrColor;

	}

	void BtnPressed()
	{
		SceneManager.LoadScene ("MainMenuScene");

		// Still runs after LoadScene, because the scene switch happens later in the frame.
		GameControl.DeleteSavedTournamentState();
	}
}
