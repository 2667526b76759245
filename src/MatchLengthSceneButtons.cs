/*
 * Runs the back button on the match length screen. Touching it dims its sprite to 30% alpha, and
 * releasing it restores full alpha and loads the difficulty scene. Releasing Space or Escape in
 * Update loads that scene too.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MatchLengthSceneButtons : TouchLogic {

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
        if (Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.Escape))
        {
			BackBtnPressed();
		}
    }
	
	private void BackBtnPressed(){
		SceneManager.LoadScene ("DifficultyScene");
	}


}
