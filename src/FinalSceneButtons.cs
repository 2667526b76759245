using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// PlayBtn plays the final when the player's team is in it and it is still to be played;
/// otherwise the tournament is over, so its save is deleted and the main menu loads.
/// </summary>
public class FinalSceneButtons : TouchLogic {

	public SpriteRenderer PlayBtn;

	private Color CurrColor;

	public override void touchBegan(string btnName) {
		RefreshGraphics();
		if(btnName == "PlayBtn") {
			CurrColor = PlayBtn.material.color;
			CurrColor.a = 0.3f;
			PlayBtn.material.color = CurrColor;
		}
	}

	public override void touchEnded(string btnName) {
		RefreshGraphics();
		if(btnName == "PlayBtn") {
			PlayBtnPressed();
		}
	}

	private void RefreshGraphics() {
		CurrColor = PlayBtn.material.color;
		CurrColor.a = 1;
		PlayBtn.material.color = CurrColor;
	}

	private void PlayBtnPressed() {
		if(GameControl.CanProceedAfterMakingResultsForEarlierMatches()) {
			GameControl.matchSummaryData = new MatchSummaryData() { match = GameControl.CurrentPlayerMatchToBePlayed() };
			SceneManager.LoadScene("MatchSummaryScene");
		} else {
			GameControl.DeleteSavedTournamentState();
			SceneManager.LoadScene("MainMenuScene");
		}
	}
}
