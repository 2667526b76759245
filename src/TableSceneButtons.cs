/*
 * Drives the table scene's five buttons by overriding TouchLogic's touchBegan and touchEnded,
 * which map a button name to a focus effect on press and an action on release. Both handlers first
 * call RefreshGraphics, which restores the normal sprites and full alpha, so only the touched
 * button keeps its focused look. The three tab buttons switch the TableSceneManager on the
 * "Manager" object to a points section, then hide the chosen tab after resetButtons re-shows all
 * three. Start selects match points, and Back, Space or Escape saves the tournament and opens the
 * main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TableSceneButtons : TouchLogic {
	public SpriteRenderer BackBtn;
	public SpriteRenderer MatchesBtn;
	public SpriteRenderer SetsBtn;
	public SpriteRenderer SmallPointsBtn;
	public SpriteRenderer PlayBtn;

	/// <summary>
	/// Scratch value shared by the focus and refresh methods; Color is a struct, so an edited copy
	/// must be assigned back to material.color to take effect.
	/// </summary>
	private Color CurrColor;

	/// <summary>
	/// Opens the scene on the match points section with the Matches tab already hidden.
	/// </summary>
	void Start(){
		matchesBtnPressed ();
	}

	public override void touchBegan(string btnName){
		// Resetting first clears any focus left from an earlier press, so two buttons never look
		// focused at once.
		RefreshGraphics ();
		switch (btnName){
		case "BackBtn":
			BackBtnFocused();
			break;
		case "MatchesBtn":
			MatchesBtnFocused();
			break;
		case "SetsBtn":
			SetsBtnFocused();
			break;
		case "SmallPointsBtn":
			SmallPointsBtnFocused();
			break;
		case "PlayBtn":
			PlayBtnFocused();
			break;
		}
	}

	public override void touchEnded(string btnName){
		// A release over an unlisted name only resets the graphics and runs no action.
		RefreshGraphics ();
		switch (btnName){
		case "BackBtn":
			backBtnPressed();
			break;
		case "MatchesBtn":
			matchesBtnPressed();
			break;
		case "SetsBtn":
			setsBtnPressed();
			break;
		case "SmallPointsBtn":
			smallPointsBtnPressed();
			break;
		case "PlayBtn":
			playBtnPressed();
			break;
		}
	}

	private void BackBtnFocused(){
		CurrColor = BackBtn.material.color;
		// Alpha 0.3 dims Back while it is held; RefreshGraphics sets it back to 1.
		CurrColor.a = 0.3f;
		BackBtn.material.color = CurrColor;
	}

	private void MatchesBtnFocused(){
		// The sprite path comes from a TextManager.Get lookup and is then loaded with
		// Resources.Load.
		MatchesBtn.sprite = Resources.Load<Sprite>(TextManager.Get("TableScene/meczeSelectedBtn"));
	}

	private void SetsBtnFocused(){
		SetsBtn.sprite = Resources.Load<Sprite>(TextManager.Get("TableScene/setySelectedBtn"));
	}

	private void SmallPointsBtnFocused(){
		SmallPointsBtn.sprite = Resources.Load<Sprite>(TextManager.Get("TableScene/malePunktySelectedBtn"));
	}

	private void PlayBtnFocused(){
		CurrColor = PlayBtn.material.color;
		CurrColor.a = 0.3f;
		PlayBtn.material.color = CurrColor;
	}

	private void RefreshGraphics(){
		SmallPointsBtn.sprite = Resources.Load<Sprite>(TextManager.Get("TableScene/malePunktyBtn"));
		SetsBtn.sprite = Resources.Load<Sprite>(TextManager.Get("TableScene/setyBtn"));
		MatchesBtn.sprite = Resources.Load<Sprite>(TextManager.Get("TableScene/meczeBtn"));
		
		CurrColor = PlayBtn.material.color;
		CurrColor.a = 1f;
		PlayBtn.material.color = CurrColor;
		CurrColor = BackBtn.material.color;
		CurrColor.a = 1f;
		BackBtn.material.color = CurrColor;
	}

	protected override void Update(){
		// Calling the base Update keeps TouchLogic's own per-frame work running alongside the key
		// check.
		base.Update ();
		if (Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.Escape))
		{
			backBtnPressed(); 
		}
	}

	private void playBtnPressed(){
		// When the check fails, the scene stays loaded and the points table is sorted again.
		if (GameControl.CanProceedAfterMakingResultsForEarlierMatches ())
		{
			GameControl.matchSummaryData = new MatchSummaryData () {
				match = GameControl.CurrentPlayerMatchToBePlayed ()
			};
			SceneManager.LoadScene("MatchSummaryScene");
		}
		else
		{
			var manager = GameObject.Find("Manager").GetComponent<TableSceneManager>();
			manager.SortPointsTable();
		}
	}

	private void backBtnPressed(){
		// Saving must come before LoadScene, because the main menu load replaces this scene.
		GameControl.SaveTournamentState ();
		SceneManager.LoadScene("MainMenuScene");
	}

	private void matchesBtnPressed(){
		resetButtons ();
		TableSceneManager manager = GameObject.Find("Manager").GetComponent<TableSceneManager>(); 
		manager.changeTablePointsTo (PointsTableSection.MatchPoints);
		GameObject button = GameObject.Find("MatchesBtn");
		// The selected tab is both disabled and given zero alpha; resetButtons undoes both.
		button.GetComponent<Renderer> ().enabled = false;
		Material material = button.GetComponent<Renderer>().material;
		button.GetComponent<Renderer>().material.color = new Color(material.color.r, material.color.g, material.color.b, 0);
	}

	private void setsBtnPressed(){
		resetButtons ();
		TableSceneManager manager = GameObject.Find("Manager").GetComponent<TableSceneManager>(); 
		manager.changeTablePointsTo (PointsTableSection.Sets);
		GameObject button = GameObject.Find("SetsBtn");
		button.GetComponent<Renderer> ().enabled = false;
		Material material = button.GetComponent<Renderer>().material;
		button.GetComponent<Renderer>().material.color = new Color(material.color.r, material.color.g, material.color.b, 0);
		
	}

	private void smallPointsBtnPressed(){
		resetButtons ();
		TableSceneManager manager = GameObject.Find("Manager").GetComponent<TableSceneManager>(); 
		manager.changeTablePointsTo (PointsTableSection.SmallPoints);
		GameObject button = GameObject.Find("SmallPointsBtn");
		button.GetComponent<Renderer> ().enabled = false;
		Material material = button.GetComponent<Renderer>().material;
		button.GetComponent<Renderer>().material.color = new Color(material.color.r, material.color.g, material.color.b, 0);

	}

	/// <summary>
	/// Restores every tab to enabled with alpha 1, so that switching sections leaves exactly one
	/// tab hidden.
	/// </summary>
	private void resetButtons(){
		GameObject button = GameObject.Find("MatchesBtn");
		button.GetComponent<Renderer> ().enabled = true;
		Material material = button.GetComponent<Renderer>().material;
		button.GetComponent<Renderer>().material.color = new Color(material.color.r, material.color.g, material.color.b, 1);
		button = GameObject.Find("SetsBtn");
		button.GetComponent<Renderer> ().enabled = true;
		material = button.GetComponent<Renderer>().material;
		button.GetComponent<Renderer>().material.color = new Color(material.color.r, material.color.g, material.color.b, 1);
		button = GameObject.Find("SmallPointsBtn");
		button.GetComponent<Renderer> ().enabled = true;
		material = button.GetComponent<Renderer>().material;
		button.GetComponent<Renderer>().material.color = new Color(material.color.r, material.color.g, material.color.b, 1);
	}
}
