using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Touch handler for the difficulty screen: the easy, normal and hard buttons set the difficulty of
/// the game type being started and go on to the match length screen.
/// </summary>
public class DifficultySceneButtons : TouchLogic {

	public SpriteRenderer backBtn;

	public override void touchBegan(string btnName){
		switch (btnName) {
		case "BackBtn":
			Color backBtnColor = backBtn.material.color;
			backBtnColor.a = 0.3f;
			backBtn.material.color = backBtnColor;
			break;
		}
	}

	public override void touchEnded(string btnName){
		switch (btnName) {
		case "EasyBtn":
			SetDifficulty (GameManager.EASY);
			break;
		case "NormalBtn":
			SetDifficulty (GameManager.NORMAL);
			break;
		case "HardBtn":
			SetDifficulty (GameManager.HARD);
			break;
		case "BackBtn":
			Color backBtnColor = backBtn.material.color;
			backBtnColor.a = 1f;
			backBtn.material.color = backBtnColor;
			BackBtnPressed ();
			break;
		}
	}

	protected override void Update(){
		base.Update();
		// Space and Escape both act as the back button.
		if (Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.Escape))
		{
			BackBtnPressed();
		}
	}

	private void SetDifficulty(int difficulty){
		if (GameControl.currentGameType == GameType.QuickMatch)
			GameControl.quickMatchDifficulty = difficulty;
		else
			GameControl.tournamentDifficulty = difficulty;
		SceneManager.LoadScene ("MatchLengthScene");
	}

	private void BackBtnPressed(){
		SceneManager.LoadScene ("MainMenuScene");
	}
}
