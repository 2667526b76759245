/*
 * Handles touches on the semifinals play button. A touch start dims it to 30% alpha. A touch end
 * restores full alpha and, if GameControl allows going on, loads the summary for the player's next
 * match.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SemifinalsSceneButtons : TouchLogic {
	
	#region editor
	
	public SpriteRenderer PlayBtn;
	
	#endregion
	
	private Color CurrColor;
	
	public override void touchBegan(string btnName) {
		// Each touch first resets the alpha to 1, so a dim left from an earlier touch clears
		// whatever button name arrives.
		RefreshGraphics();
		switch(btnName) {
		
		case "PlayBtn":
			PlayBtnFocused();
			break;
			
		default:
			break;
		}
	}

	public override void touchEnded(string btnName) {
		RefreshGraphics();
		switch(btnName) {
		
		case "PlayBtn":
			PlayBtnPressed();
			break;
			
		default:
			break;
		}
	}

	private void PlayBtnFocused() {
		CurrColor = PlayBtn.material.color;
		CurrColor.a = 0.3f;
		PlayBtn.material.color = CurrColor;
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
		}
	}
	
}
