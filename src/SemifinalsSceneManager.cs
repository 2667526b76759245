/*
 * Sets up and draws the semifinals screen. Start stretches laid-out objects to the screen width,
 * puts the flags of both semifinals into flags 0 to 3 (match 0's teams A and B, then match 1's),
 * and picks the play button sprite. OnGUI draws headings, VS labels, team names and set counts
 * each frame; the player's team is shown in blue and negative set counts as "?". Both read
 * GameControl.TournamentMatchesForSemifinals and index matches 0 and 1.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Linq;

public class SemifinalsSceneManager : MonoBehaviour {
	public Transform[] objectsToPosition;
	/// <summary>
	/// Elements 0 and 1 get a width-only stretch; from index 2 on, the x scale is copied into y to
	/// keep a square ratio.
	/// </summary>
	public Transform[] objectsToScale;
	/// <summary>
	/// Four sprite renderers, filled in the order match 0 A, match 0 B, match 1 A, match 1 B.
	/// </summary>
	public GameObject[] flags;

	UnityEngine.Object francoisOneFont;

	// Use this for initialization
	void Start () {
		foreach(Transform objectToPosition in objectsToPosition) {
			Vector3 pos = objectToPosition.position;
			pos.x = pos.x * ScreenInfo.WidthFactor;
			objectToPosition.position = pos;
		}

		for(var i = 0; i < objectsToScale.Count(); i++) {
			Transform objectToScale = objectsToScale[i];
			
			Vector3 scale = objectToScale.transform.localScale;
			scale.x = scale.x * ScreenInfo.WidthFactor;
			// save ratio for buttons
			if(i > 1) {
				scale.y = scale.x;
			}
			objectToScale.transform.localScale = scale;

			Vector3 pos = objectToScale.transform.position;
			pos.x = pos.x * ScreenInfo.WidthFactor;
			objectToScale.transform.position = pos;
		}

		// At least two matches are needed here; fewer, or a null list, throws.
		List<Match> matches = GameControl.TournamentMatchesForSemifinals();
		Sprite flagAsset = Resources.Load<Sprite>("Flags/" + matches[0].teamA.state);
		flags[0].GetComponent<SpriteRenderer>().sprite = flagAsset;
		flagAsset = Resources.Load<Sprite>("Flags/" + matches[0].teamB.state);
		flags[1].GetComponent<SpriteRenderer>().sprite = flagAsset;

		flagAsset = Resources.Load<Sprite>("Flags/" + matches[1].teamA.state);
		flags[2].GetComponent<SpriteRenderer>().sprite = flagAsset;
		flagAsset = Resources.Load<Sprite>("Flags/" + matches[1].teamB.state);
		flags[3].GetComponent<SpriteRenderer>().sprite = flagAsset;

		SetupPlayBtn();

		loadResource();
	}

	private void loadResource() {
		francoisOneFont = Resources.Load("Fonts/FrancoisOne");
	}

	private void SetupPlayBtn() {
		Sprite playBtnAsset;

		bool playerTeamInSemiFinal = false;
		List<Match> semifinalsMatches = GameControl.TournamentMatchesForSemifinals();
		// Sort reorders the list it is given using Match's own comparison, and the loop below
		// relies on that order.
		semifinalsMatches.Sort();
		foreach(Match match in semifinalsMatches) {
			// A negative teamASetsWon is taken as not yet played, the same test OnGUI uses to show
			// "?". The loop stops at the first such match and checks only whether the player's
			// team is in it.
			if(match.teamASetsWon < 0) {
				if(match.teamA.id == GameControl.playerTeamId || match.teamB.id == GameControl.playerTeamId) {
					playerTeamInSemiFinal = true;
				}
				break;
			}
		}

		// If the first unplayed match lacks the player, or no match is unplayed, the button shows
		// the exit art instead of the play art.
		if(!playerTeamInSemiFinal) {
			playBtnAsset = Resources.Load<Sprite>(TextManager.Get("MatchSummaryScene/exit_summary_btn"));
		} else {
			playBtnAsset = Resources.Load<Sprite>(TextManager.Get("TableScene/grajBtn"));
		}
		
		GameObject playBtnLabel = GameObject.Find("PlayBtn");
		SpriteRenderer playBtnSpriteRendr = playBtnLabel.GetComponent<SpriteRenderer>();
		playBtnSpriteRendr.sprite = playBtnAsset;
	}

	void OnGUI() {
		// One style is changed step by step below, so each label uses whatever was set before it.
		GUIStyle labelStyle = new GUIStyle();
		labelStyle.alignment = TextAnchor.MiddleCenter;
		labelStyle.normal.textColor = new Color (84f / 255f, 105f / 255f, 125f / 255f, 1);
		labelStyle.font = (Font)this.francoisOneFont;
		labelStyle.fontSize = (int)(28 * ScreenInfo.GuiFontFactor);

		GUI.Label(new Rect(0,
		                   ScreenInfo.GuiHeight * 0.1f,
		                   ScreenInfo.GuiWidth,
		                   ScreenInfo.GuiHeight * 0.05f), 
		          TextManager.Get("PÓŁFINAŁ 1"),
		          labelStyle);
		
		GUI.Label(new Rect(0,
		                   ScreenInfo.GuiHeight * 0.545f,
		                   ScreenInfo.GuiWidth,
		                   ScreenInfo.GuiHeight * 0.05f), 
		          TextManager.Get("PÓŁFINAŁ 2"),
		          labelStyle);

		// Only the colour changes for the white heading, which spans the top-left half of the
		// width.
		labelStyle.normal.textColor = new Color (1f, 1f, 1f, 1);
		GUI.Label(new Rect(0,
		                   0,
		                   ScreenInfo.GuiWidth * 0.5f,
		                   ScreenInfo.GuiHeight * 0.09f), 
		          TextManager.Get("FAZA FINAŁOWA"),
		          labelStyle);

		labelStyle.fontSize = (int)(35 * ScreenInfo.GuiFontFactor);
		labelStyle.normal.textColor = new Color (11/255f, 114/255f, 210/255f, 1);
		GUI.Label(new Rect(0,
		                   ScreenInfo.GuiHeight * 0.31f,
		                   ScreenInfo.GuiWidth,
		                   ScreenInfo.GuiHeight * 0.09f), 
		          "VS",
		          labelStyle);

		GUI.Label(new Rect(0,
		                   ScreenInfo.GuiHeight * 0.76f,
		                   ScreenInfo.GuiWidth,
		                   ScreenInfo.GuiHeight * 0.09f), 
		          "VS",
		          labelStyle);

		labelStyle.wordWrap = true;
		labelStyle.fontSize = (int)(32 * ScreenInfo.GuiFontFactor);
		labelStyle.normal.textColor = new Color (131f / 255f, 131f / 255f, 131f / 255f, 1);

		// Copied after wordWrap, size and grey colour are set, so it matches the team labels in
		// all but colour.
		GUIStyle playerTeamLabelStyle = new GUIStyle(labelStyle);
		playerTeamLabelStyle.normal.textColor = new Color (9f / 255f, 113f / 255f, 210f / 255f, 1);

		List<Match> semifinalsMatches = GameControl.TournamentMatchesForSemifinals();
		// When the list is null, the headings and VS labels still draw but no team or score does.
		if(semifinalsMatches == null) { return; };

		// A negative set count is shown as "?"; otherwise its number is shown.
		string finalResult11 = semifinalsMatches[0].teamASetsWon < 0 ? "?" : semifinalsMatches[0].teamASetsWon.ToString();
		string finalResult12 = semifinalsMatches[0].teamBSetsWon < 0 ? "?" : semifinalsMatches[0].teamBSetsWon.ToString();
		string finalResult21 = semifinalsMatches[1].teamASetsWon < 0 ? "?" : semifinalsMatches[1].teamASetsWon.ToString();
		string finalResult22 = semifinalsMatches[1].teamBSetsWon < 0 ? "?" : semifinalsMatches[1].teamBSetsWon.ToString();

		// Each team's name and score share one style, reset to grey before each team so a blue
		// highlight does not carry over. Left entries sit at 1% and right at 51%, each 48% wide;
		// names are at 16% and 61% height, scores at 44% and 89.5%.
		GUIStyle style = labelStyle;
		if(semifinalsMatches[0].teamA.id == GameControl.playerTeamId) {
			style = playerTeamLabelStyle;
		}
		GUI.Label (new Rect(ScreenInfo.GuiWidth * 0.01f,
		                    ScreenInfo.GuiHeight * 0.16f,
		                    ScreenInfo.GuiWidth * 0.48f,
		                    ScreenInfo.GuiHeight  * 0.11f),
		           semifinalsMatches[0].teamA.StateToDisplay(),
		           style);

		GUI.Label (new Rect(ScreenInfo.GuiWidth * 0.01f,
		                    ScreenInfo.GuiHeight * 0.44f,
		                    ScreenInfo.GuiWidth * 0.48f,
		                    ScreenInfo.GuiHeight * 0.08f),
		           finalResult11,
		           style);

		style = labelStyle;
		if(semifinalsMatches[0].teamB.id == GameControl.playerTeamId) {
			style = playerTeamLabelStyle;
		}
		GUI.Label (new Rect(ScreenInfo.GuiWidth * 0.51f,
		                    ScreenInfo.GuiHeight * 0.16f,
		                    ScreenInfo.GuiWidth * 0.48f,
		                    ScreenInfo.GuiHeight  * 0.11f),
		           semifinalsMatches[0].teamB.StateToDisplay(),
		           style);

		GUI.Label (new Rect(ScreenInfo.GuiWidth * 0.51f,
		                    ScreenInfo.GuiHeight * 0.44f,
		                    ScreenInfo.GuiWidth * 0.48f,
		                    ScreenInfo.GuiHeight * 0.08f),
		           finalResult12,
		           style);


		style = labelStyle;
		if(semifinalsMatches[1].teamA.id == GameControl.playerTeamId) {
			style = playerTeamLabelStyle;
		}
		GUI.Label (new Rect(ScreenInfo.GuiWidth * 0.01f,
		                    ScreenInfo.GuiHeight * 0.61f,
		                    ScreenInfo.GuiWidth * 0.48f,
		                    ScreenInfo.GuiHeight  * 0.11f),
		           semifinalsMatches[1].teamA.StateToDisplay(),
		           style);
		
		GUI.Label (new Rect(ScreenInfo.GuiWidth * 0.01f,
		                    ScreenInfo.GuiHeight * 0.895f,
		                    ScreenInfo.GuiWidth * 0.48f,
		                    ScreenInfo.GuiHeight * 0.08f),
		           finalResult21,
		           style);
		
		style = labelStyle;
		if(semifinalsMatches[1].teamB.id == GameControl.playerTeamId) {
			style = playerTeamLabelStyle;
		}
		GUI.Label (new Rect(ScreenInfo.GuiWidth * 0.51f,
		                    ScreenInfo.GuiHeight * 0.61f,
		                    ScreenInfo.GuiWidth * 0.48f,
		                    ScreenInfo.GuiHeight  * 0.11f),
		           semifinalsMatches[1].teamB.StateToDisplay(),
		           style);
		
		GUI.Label (new Rect(ScreenInfo.GuiWidth * 0.51f,
		                    ScreenInfo.GuiHeight * 0.895f,
		                    ScreenInfo.GuiWidth * 0.48f,
		                    ScreenInfo.GuiHeight * 0.08f),
		           finalResult22,
		           style);
	}
}
