/*
 * Runs a team-picking screen. Start stretches laid-out objects to the screen width, loads the
 * teams, shows the first team's name and skill bars, and loads the popup art. SelectNextTeam and
 * SelectPrevTeam move an index through the team list, wrapping at both ends, and UpdateAll redraws
 * the flag, name and skills for that index. For a quick match, QuickMatchSelect runs two stages,
 * player team and then computer team, building a Match that goes to GameControl before the summary
 * scene loads; CanGoBack steps from the second stage back to the first. OnGUI draws the header
 * and, while a popup flag is set, a dimming overlay and a modal window whose buttons change scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class SelectTeamSceneManager : MonoBehaviour {
	public GameObject skillsPanel;
	/// <summary>
	/// Each entry needs a GUIText; Start multiplies its stored font size by GuiFontFactor once.
	/// </summary>
	public GameObject[] labelsToScale;
	/// <summary>
	/// Only element 0 gets a width-only stretch; every later element copies its new x scale into y
	/// and so keeps a square ratio.
	/// </summary>
	public Transform[] objectsToScale;
	/// <summary>
	/// Only the x coordinate of these is multiplied by WidthFactor; scale is left as is.
	/// </summary>
	public Transform[] objectsToPosition;
	public GameObject flagCenter;
	public GameObject teamNameLabel;

	private List<Team> teamsList;
	/// <summary>
	/// Index into teamsList of the team on screen, kept within 0..Count-1 by the wraparound in
	/// SelectNextTeam, SelectPrevTeam and QuickMatchSelect.
	/// </summary>
	private int teamSelectedIndex;
	/// <summary>
	/// Index saved when the player's quick match team is confirmed, so CanGoBack can return to it.
	/// </summary>
	private int playerTeamIndex;

	/// <summary>
	/// QuickMatchSelect moves this to ComputerTeamSelection, CanGoBack moves it back to
	/// PlayerTeamSelection, and OnGUI picks the header text from it.
	/// </summary>
	private QuickMatchSelection quickMatchSelectionStage;
	/// <summary>
	/// Filled over the two stages: teamA at the first confirm, teamB at the second.
	/// </summary>
	private Match quickMatch;

	public bool showNewTournamentPopup;
	public bool showGoToShopPopup;
	/// <summary>
	/// Set in OnGUI just before GUI.ModalWindow; both popup draw methods read it to size their
	/// contents relative to the window.
	/// </summary>
	private Rect rect;

	/// <summary>
	/// A 1x1 half-transparent black texture that OnGUI stretches over the whole screen behind a
	/// popup.
	/// </summary>
	private Texture2D tex;
	private UnityEngine.Object francoisOneFont;
	private UnityEngine.Object popUpBackground;
	private UnityEngine.Object popUpGoldBackground;
	private UnityEngine.Object popUpGoldPressedBackground;
	private UnityEngine.Object popUpGreyBackground;
	private UnityEngine.Object popUpGreyPressedBackground;

	// Use this for initialization
	void Start () {
		GameObject skillsPanelLabel = GameObject.Find("SkillsPanel");
    	SpriteRenderer skillsPanelSpriteRenderer = skillsPanelLabel.GetComponent<SpriteRenderer>();
		// The sprite path comes from TextManager for this key, so the art loaded depends on what
		// TextManager returns.
		skillsPanelSpriteRenderer.sprite = UnityEngine.Resources.Load<Sprite>(TextManager.Get("SelectTeamScene/skillsPanel"));
		GameObject selectBtn = GameObject.Find("SelectBtn");
		SpriteRenderer selectBtnSpriteRenderer = selectBtn.GetComponent<SpriteRenderer>();
		selectBtnSpriteRenderer.sprite = UnityEngine.Resources.Load<Sprite>(TextManager.Get("SelectTeamScene/wybierz_button"));
			
		foreach(GameObject label in labelsToScale) {
			label.GetComponent<GUIText>().fontSize = (int)(label.GetComponent<GUIText>().fontSize * ScreenInfo.GuiFontFactor);
		}

		foreach(Transform objectToPosition in objectsToPosition) {
			Vector3 pos = objectToPosition.position;
			pos.x = pos.x * ScreenInfo.WidthFactor;
			objectToPosition.position = pos;
		}

		for(var i = 0; i < objectsToScale.Count(); i++) {
			Transform objectToScale = objectsToScale[i];
			
			// Example with WidthFactor 1.2 and scale (1,1): element 0 becomes (1.2,1), later ones
			// (1.2,1.2); a position x of 2 becomes 2.4.
			Vector3 scale = objectToScale.transform.localScale;
			scale.x = scale.x * ScreenInfo.WidthFactor;
			// save ratio for buttons
			if(i != 0) {
				scale.y = scale.x;
			}
			objectToScale.transform.localScale = scale;

			Vector3 pos = objectToScale.transform.position;
			pos.x = pos.x * ScreenInfo.WidthFactor;
			objectToScale.transform.position = pos;
		}

		TeamsDataXMLLoader teamsLoader = new TeamsDataXMLLoader();
		teamsLoader.LoadTeamsDataFromXML();

		// The loader's list is passed to PlayerNamesLoader before the scene takes its own list
		// from it.
		PlayerNamesLoader.Load(teamsLoader.teamsList);

		// A new list holding the same Team objects, so this scene's order and indexing are its
		// own.
		teamsList = new List<Team>(teamsLoader.teamsList);
		
		teamSelectedIndex = 0;
		// An empty team list throws here, because index 0 is read without a check.
		Team team = teamsList[teamSelectedIndex];
		teamNameLabel.GetComponent<GUIText>().text = team.StateToDisplay();

		// Set here whatever the game type, while UpdateAll sets it only in tournament mode.
		GameControl.playerTeamId = team.id;

		SkillsPanel skillsPanelController = skillsPanel.GetComponent<SkillsPanel>();
		skillsPanelController.SetValue(SkillsType.Defence, team.defenceLvl);
		skillsPanelController.SetValue(SkillsType.Attack, team.attackLvl);
		skillsPanelController.SetValue(SkillsType.Block, team.blockLvl);
		skillsPanelController.SetValue(SkillsType.Serve, team.serveLvl);

		// Apply sends the pixel set above to the texture before OnGUI draws it.
		tex = new Texture2D(1, 1);
		tex.SetPixel(0, 0, new Color(0f, 0f, 0f, 0.5f));
		tex.Apply();

		// OnGUI and the popup draw methods cast these loaded objects to Font and Texture2D.
		loadResource ();
	}

	private void loadResource() {
		francoisOneFont = Resources.Load("Fonts/FrancoisOne");

		popUpBackground = Resources.Load("Popup/popup_bg");
		popUpGoldBackground = Resources.Load("Popup/popup_gold");
		popUpGoldPressedBackground = Resources.Load("Popup/popup_gold_pressed");
		popUpGreyBackground = Resources.Load("Popup/popup_gray");
		popUpGreyPressedBackground = Resources.Load("Popup/popup_gray_pressed");
	}

	void OnGUI() {
		// The style is rebuilt on every OnGUI call, so nothing from an earlier frame carries over.
		GUIStyle selectStyle = new GUIStyle();
		selectStyle.alignment = TextAnchor.MiddleCenter;
		selectStyle.wordWrap = true;
		selectStyle.normal.textColor = Color.white;
		selectStyle.font = (Font)francoisOneFont;
		selectStyle.fontSize = (int)(26 * ScreenInfo.GuiFontFactor);

		// The offset is half the TopBar's height less 15 units; the two screen points below are
		// the lower and upper edges of the bar as the camera sees them.
		Vector3 offset = new Vector3(0f, GameObject.Find("TopBar").transform.localScale.y / 2f - 15, 0f);
		Vector2 top = Camera.main.WorldToScreenPoint(GameObject.Find("TopBar").transform.position - offset);
		Vector2 bottom = Camera.main.WorldToScreenPoint(GameObject.Find("TopBar").transform.position + offset);

		string selectText = TextManager.Get("WYBIERZ SWOJĄ DRUŻYNĘ");
		if(this.quickMatchSelectionStage == QuickMatchSelection.ComputerTeamSelection) {
			selectText = TextManager.Get("WYBIERZ DRUŻYNĘ DLA KOMPUTERA");
		}

		// WorldToScreenPoint counts y upward, and GUI rects count it downward, so y is flipped
		// against GuiHeight. Example: GuiHeight 600, bottom.y 580, top.y 520 gives rect y 20 and
		// height 60.
		GUI.Label(new Rect((ScreenInfo.GuiWidth * 0.17f),
		                   ScreenInfo.GuiHeight - bottom.y,
		                   ScreenInfo.GuiWidth * 0.82f,
		                   ScreenInfo.GuiHeight - top.y - (ScreenInfo.GuiHeight - bottom.y)), 
		          selectText,
		          selectStyle);

		// The popup is 91.25% of the GUI width, with a height of 0.54795 of that, centred.
		// Example: GuiWidth 800 gives 730 by about 400 at x 35.
		if(this.showNewTournamentPopup || this.showGoToShopPopup) {
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), this.tex);
			float scale = 0.9125f;
			float width = ScreenInfo.GuiWidth * scale;
			float height = width * 0.54795f;
			this.rect = new Rect((ScreenInfo.GuiWidth - width) / 2f, (ScreenInfo.GuiHeight  - height) / 2f, width, height);
			
			GUIStyle popupStyle = new GUIStyle();
			popupStyle.normal.background = (Texture2D)this.popUpBackground;

			if(showNewTournamentPopup) {
				GUI.ModalWindow(0, this.rect, DrawNewTournamentPopup, string.Empty, popupStyle);
			}

			if(showGoToShopPopup) {
				GUI.ModalWindow(0, this.rect, DrawGoToShopPopup, string.Empty, popupStyle);
			}
		}
	}

	/// <summary>
	/// Lays out one full-width OK button and a message above it, in window coordinates. Example:
	/// window height 400 gives padding 24, button height 120, button y 256 and label height 232.
	/// </summary>
	private void DrawGoToShopPopup(int windowId) {
		float padding = rect.height * 0.06f;
		float btnWidth = rect.width * 0.8f;
		float btnHeight = rect.height * 0.3f;
		float yBtnPos = rect.height - btnHeight - padding;
		
		float labelHeight = yBtnPos - padding;
		
		GUIStyle style = new GUIStyle();
		style.normal.background = (Texture2D)this.popUpGoldBackground;
		style.active.background = (Texture2D)this.popUpGoldPressedBackground;
		style.alignment = TextAnchor.MiddleCenter;
		style.normal.textColor = Color.white;
		style.active.textColor = new Color (131f/255f, 131f/255f, 131f/255f, 1f);
		style.font = (Font)this.francoisOneFont;
		style.fontSize = (int)(25f * ScreenInfo.GuiFontFactor);
		// OK clears the flag, records this scene as the return scene, chooses the shop's first
		// item and loads the shop; the return skips drawing the label for this call.
		if (GUI.Button (new Rect (rect.width * 0.1f, yBtnPos, btnWidth, btnHeight), "OK", style)) {
			SoundManager.PlaySound("btnClick");

			this.showGoToShopPopup = false;
			
			GameControl.sceneBeforeShop = "SelectTeamScene";

			GameControl.shopFirstItemId = "superpack1";
			SceneManager.LoadScene("ShopScene");
			return;
		}

		GUIStyle labelStyle = new GUIStyle();
		labelStyle.alignment = TextAnchor.MiddleCenter;
		labelStyle.normal.textColor = new Color (124f/255f, 124f/255f, 124f/255f, 1f);
		labelStyle.font = (Font)this.francoisOneFont;
		labelStyle.fontSize = (int)(25f * ScreenInfo.GuiFontFactor);
		labelStyle.wordWrap = true;

		string labelText = TextManager.Get("Aby rozegrać turniej inną drużyną niż Polska musisz odblokować resztę zespołów.");
		// The message names a match instead of a tournament when the game type is QuickMatch.
		if(GameControl.currentGameType == GameType.QuickMatch) {
			labelText = TextManager.Get("Aby rozegrać mecz inną drużyną niż Polska musisz odblokować resztę zespołów.");
		}

		GUI.Label (new Rect (padding, padding, rect.width - 2*padding, labelHeight), labelText, labelStyle);

	}

	/// <summary>
	/// Draws two equal buttons side by side. Each is 40.41% of the window width, and its height is
	/// 0.401 of that; the gold one starts at 53.196% and ends at 93.606%, leaving the same 6.392%
	/// margin as the grey one on the left.
	/// </summary>
	private void DrawNewTournamentPopup(int windowId) {
		float padding = rect.height * 0.06f;
		float btnWidth = rect.width * 0.4041f;
		float btnHeight = btnWidth * 0.401f;
		float yBtnPos = rect.height - btnHeight - padding;

		float labelHeight = yBtnPos - padding;

		GUIStyle style = new GUIStyle();
		style.normal.background = (Texture2D)this.popUpGoldBackground;
		style.active.background = (Texture2D)this.popUpGoldPressedBackground;
		style.alignment = TextAnchor.MiddleCenter;
		style.normal.textColor = Color.white;
		style.active.textColor = new Color (131f/255f, 131f/255f, 131f/255f, 1f);
		style.font = (Font)this.francoisOneFont;
		style.fontSize = (int)(22f * ScreenInfo.GuiFontFactor);
		if (GUI.Button (new Rect (rect.width * 0.53196f, yBtnPos, btnWidth, btnHeight), TextManager.Get("OFICJALNY 2014"), style)) {
			SoundManager.PlaySound("btnClick");
			// The gold button calls CreateNewRandomTournament with false and the grey one with
			// true; both then load TableScene.
			GameControl.CreateNewRandomTournament(false);
			SceneManager.LoadScene("TableScene");

		}

		// The same style object is reused, so only its backgrounds change for the grey button.
		style.normal.background = (Texture2D)this.popUpGreyBackground;
		style.active.background = (Texture2D)this.popUpGreyPressedBackground;
		if (GUI.Button (new Rect (rect.width * 0.06392f, yBtnPos, btnWidth, btnHeight), TextManager.Get("LOSOWY"), style)) {
			SoundManager.PlaySound("btnClick");
			GameControl.CreateNewRandomTournament(true);
			SceneManager.LoadScene("TableScene");
		}
				
		GUIStyle labelStyle = new GUIStyle();
		labelStyle.alignment = TextAnchor.MiddleCenter;
		labelStyle.normal.textColor = new Color (124f/255f, 124f/255f, 124f/255f, 1f);
		labelStyle.font = (Font)this.francoisOneFont;
		labelStyle.fontSize = (int)(25f * ScreenInfo.GuiFontFactor);
		labelStyle.wordWrap = true;
		

		GUI.Label (new Rect (padding, padding, rect.width - 2*padding, labelHeight), TextManager.Get("Wybierz przydział zespołów do grup."), labelStyle);
	}

	public void SelectNextTeam() {
		// Wraps past the end. Example: with 8 teams, index 7 goes to 0.
		teamSelectedIndex++;
		if(teamSelectedIndex >= teamsList.Count) {
			teamSelectedIndex = 0;
		}
		UpdateAll ();
	}

	public void SelectPrevTeam() {
		teamSelectedIndex--;
		// Wraps past the start: index 0 goes to Count - 1.
		if(teamSelectedIndex < 0) {
			teamSelectedIndex = teamsList.Count - 1;
		}
		UpdateAll ();
	}

	void UpdateAll() {
		Team team = teamsList[teamSelectedIndex];

		// The flag sprite is looked up under Flags/ by the team's state value.
		Sprite sprite = Resources.Load<Sprite>("Flags/" + team.state);
		flagCenter.GetComponent<SpriteRenderer>().sprite = sprite;
		
		teamNameLabel.GetComponent<GUIText>().text = team.StateToDisplay();

		// In a quick match the player's team id is set in QuickMatchSelect instead, so browsing
		// computer teams does not overwrite it.
		if(GameControl.currentGameType == GameType.Tournament) {
			GameControl.playerTeamId = team.id;
		}
		
		SkillsPanel skillsPanelController = skillsPanel.GetComponent<SkillsPanel>();
		skillsPanelController.SetValue(SkillsType.Defence, team.defenceLvl);
		skillsPanelController.SetValue(SkillsType.Attack, team.attackLvl);
		skillsPanelController.SetValue(SkillsType.Block, team.blockLvl);
		skillsPanelController.SetValue(SkillsType.Serve, team.serveLvl);
	}

	public void QuickMatchSelect() {
		if(this.quickMatchSelectionStage == QuickMatchSelection.PlayerTeamSelection) {
			// Team id 1 passes without the unlock; any other team on screen needs the teams_unlock
			// item, or the shop popup appears.
			if(teamsList[teamSelectedIndex].id == 1 || StoreAssets.IsItemOwned("teams_unlock")) {
				// Confirms the player's team: it stores the id, remembers the index for CanGoBack,
				// moves to the computer stage and starts the match with this team as teamA.
				GameControl.playerTeamId = teamsList[teamSelectedIndex].id;
				this.playerTeamIndex = teamSelectedIndex;
				this.quickMatchSelectionStage = QuickMatchSelection.ComputerTeamSelection;
				this.quickMatch = new Match();
				this.quickMatch.teamA = teamsList[teamSelectedIndex];

				// Moves the computer pick to the next team, with the same wraparound as
				// SelectNextTeam.
				this.teamSelectedIndex++;
				if(teamSelectedIndex >= teamsList.Count) {
					teamSelectedIndex = 0;
				}
				this.UpdateAll();
			} else {
				this.showGoToShopPopup = true;
			}
		} else if(this.quickMatchSelectionStage == QuickMatchSelection.ComputerTeamSelection){

			this.quickMatch.teamB = teamsList[teamSelectedIndex];

			GameControl.CreateQuickMatch(this.quickMatch);

			// GameControl receives the match first; the summary scene then gets it through
			// matchSummaryData.
			GameControl.matchSummaryData = new MatchSummaryData() { match = this.quickMatch };
			SceneManager.LoadScene("MatchSummaryScene");
		}
	}

	
	/// <summary>
	/// Also does the step back: in the computer stage it returns to the player stage, shows the
	/// saved player team and answers false; in any other stage it answers true and changes nothing.
	/// </summary>
	public bool CanGoBack() {
		if (this.quickMatchSelectionStage == QuickMatchSelection.ComputerTeamSelection) {
			this.quickMatchSelectionStage = QuickMatchSelection.PlayerTeamSelection;
			this.teamSelectedIndex = this.playerTeamIndex;
			this.UpdateAll();
			return false;
		} else {
			return true;
		}
	}
}
