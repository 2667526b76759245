/*
 * Handles input for the team selection scene on top of TouchLogic. touchBegan dims the pressed
 * button to alpha 0.3, and touchEnded restores every button and then runs that button's action.
 * Swipes map to next and previous, and releasing Space or Escape acts as the back button. Each
 * action finds the SelectTeamSceneManager on the object named "Manager" at the moment of the
 * press.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SelectTeamSceneButtons : TouchLogic {

	public SpriteRenderer selectBtn;
	public SpriteRenderer prevBtn;
	public SpriteRenderer nextBtn;
	public SpriteRenderer backBtn;

	public override void touchBegan(string btnName) {
		// All buttons are restored first, so only the button just touched stays dimmed.
		resetButtonState();
		switch (btnName) {
		case "BackBtn":
			Color backAlpha = backBtn.material.color;
			backAlpha.a=0.3f;
			backBtn.material.color=backAlpha;
			break;
		case "SelectBtn":
			Color selectAlpha = selectBtn.material.color;
			selectAlpha.a=0.3f;
			selectBtn.material.color=selectAlpha;
			break;
		case "PrevBtn":
			Color prevAlpha = prevBtn.material.color;
			prevAlpha.a=0.3f;
			prevBtn.material.color=prevAlpha;
			break;
		case "NextBtn":
			Color nextAlpha = nextBtn.material.color;
			nextAlpha.a=0.3f;
			nextBtn.material.color=nextAlpha;
			break;
		}
	}

	public override void touchEnded(string btnName) {
		resetButtonState();
		switch (btnName) {
		case "SelectBtn":
			selectBtnPressed();
			break;
		case "PrevBtn":
			prevBtnPressed();
			break;
		case "NextBtn":
			nextBtnPressed();
			break;
		case "BackBtn":
			backBtnPressed();
			break;
		}
	}

	/// <summary>
	/// backBtn's colour with alpha 1 is written to all four buttons, so every button takes the back
	/// button's RGB as well as full opacity.
	/// </summary>
	void resetButtonState() {
		Color backAlpha = backBtn.material.color;
		backAlpha.a=1f;
		backBtn.material.color=backAlpha;
		selectBtn.material.color=backAlpha;
		nextBtn.material.color=backAlpha;
		prevBtn.material.color=backAlpha;
	}



	protected override void Update() {
		// base.Update keeps TouchLogic's own input processing running before the key checks.
		base.Update ();

		if (Input.GetKeyUp (KeyCode.Space) || Input.GetKeyUp(KeyCode.Escape)) {
			backBtnPressed();
		}
	}

	void backBtnPressed() {
		bool goBack = GameObject.Find ("Manager").GetComponent<SelectTeamSceneManager> ().CanGoBack();
		// The scene changes only when the manager's CanGoBack allows it; otherwise the press does
		// nothing.
		if (goBack) {
			SceneManager.LoadScene ("DifficultyScene");
		}
	}

	/// <summary>
	/// A left swipe selects the next team and a right swipe selects the previous one.
	/// </summary>
	public override void SwipeLeft() {
		nextBtnPressed ();
	}
	public override void SwipeRight() {
		prevBtnPressed ();
	}

	void selectBtnPressed() {		
		if (GameControl.currentGameType==GameType.Tournament) {
			WPManager.UpdateTile("-");

			// The new-tournament popup opens when the player's team id is 1 or the "teams_unlock"
			// item is owned; otherwise the shop popup opens.
			if(GameControl.playerTeamId==1 || StoreAssets.IsItemOwned("teams_unlock")) {
				GameObject.Find("Manager").GetComponent<SelectTeamSceneManager>().showNewTournamentPopup=true;
			}
			else {
				GameObject.Find("Manager").GetComponent<SelectTeamSceneManager>().showGoToShopPopup=true;
			}
		
			// Clears the inherited touchEnabled flag once a popup has been requested, in the
			// tournament branch only.
			touchEnabled = false;
		}
		else if (GameControl.currentGameType == GameType.QuickMatch) {
			// In a quick match, selection is handed straight to the manager with no popup.
			GameObject.Find("Manager").GetComponent<SelectTeamSceneManager>().QuickMatchSelect();
		}
	}

	void prevBtnPressed() {
		SelectTeamSceneManager manager= GameObject.Find ("Manager").GetComponent<SelectTeamSceneManager> ();
		manager.SelectPrevTeam ();
	}

	void nextBtnPressed() {
		SelectTeamSceneManager manager= GameObject.Find ("Manager").GetComponent<SelectTeamSceneManager> ();
		manager.SelectNextTeam ();
	}

} 
