/*
 * Draws the tournament final: the two finalists' flags, their names, and the sets each won. Start
 * sets the flag sprites and picks the button sprite once. OnGUI then redraws the labels every GUI
 * pass, using DrawTeam for each team's column. Both methods read GameControl.TournamentFinalMatch,
 * which returns null unless the tournament is in its Final stage, so the scene must only be loaded
 * in that stage.
 */
using UnityEngine;

/// <summary>
/// Shows the final's two teams with their flags, and the result once it is played.
/// </summary>
public class FinalSceneManager : MonoBehaviour {
	public GameObject[] flags;

	UnityEngine.Object francoisOneFont;

	void Start () {
		// Flag sprites are looked up by the team's state under Resources/Flags; slot 0 is team A
		// and slot 1 is team B.
		Match final = GameControl.TournamentFinalMatch();
		flags[0].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Flags/" + final.teamA.state);
		flags[1].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Flags/" + final.teamB.state);

		// The play sprite only while the player's team still has the final to play.
		string playBtnSprite = "FinalScene/exitBtn";
		// Once the final is played, or when the player's team is not in it, the exit sprite stays.
		if(!final.IsPlayed() && (final.teamA.id == GameControl.playerTeamId || final.teamB.id == GameControl.playerTeamId)) {
			playBtnSprite = "TableScene/grajBtn";
		}
		GameObject.Find("PlayBtn").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(TextManager.Get(playBtnSprite));

		francoisOneFont = Resources.Load("Fonts/FrancoisOne");
	}

	void OnGUI() {
		// The final is fetched again on every GUI pass, so the labels always show the match's
		// current result.
		Match final = GameControl.TournamentFinalMatch();

		GUIStyle labelStyle = new GUIStyle();
		labelStyle.alignment = TextAnchor.MiddleCenter;
		labelStyle.font = (Font)this.francoisOneFont;
		// Every size is scaled by ScreenInfo.GuiFontFactor; for example, a factor of 1.5 turns 28
		// into 42.
		labelStyle.fontSize = (int)(28 * ScreenInfo.GuiFontFactor);
		labelStyle.normal.textColor = new Color (1f, 1f, 1f, 1);
		GUI.Label(new Rect(0, 0, ScreenInfo.GuiWidth * 0.5f, ScreenInfo.GuiHeight * 0.09f), TextManager.Get("FAZA FINAŁOWA"), labelStyle);

		labelStyle.normal.textColor = new Color (84f / 255f, 105f / 255f, 125f / 255f, 1);
		GUI.Label(new Rect(0, ScreenInfo.GuiHeight * 0.1f, ScreenInfo.GuiWidth, ScreenInfo.GuiHeight * 0.05f), TextManager.Get("FINAŁ"), labelStyle);

		labelStyle.fontSize = (int)(35 * ScreenInfo.GuiFontFactor);
		labelStyle.normal.textColor = new Color (11/255f, 114/255f, 210/255f, 1);
		GUI.Label(new Rect(0, ScreenInfo.GuiHeight * 0.45f, ScreenInfo.GuiWidth, ScreenInfo.GuiHeight * 0.09f), "VS", labelStyle);

		labelStyle.wordWrap = true;
		labelStyle.fontSize = (int)(32 * ScreenInfo.GuiFontFactor);
		labelStyle.normal.textColor = new Color (131f / 255f, 131f / 255f, 131f / 255f, 1);
		// The player's team is drawn in blue, the other grey.
		GUIStyle playerTeamLabelStyle = new GUIStyle(labelStyle);
		playerTeamLabelStyle.normal.textColor = new Color (9f / 255f, 113f / 255f, 210f / 255f, 1);

		// The columns start at 1% and 51% of the width and are each 48% wide, which leaves a small
		// gap between them.
		DrawTeam(final.teamA, final.teamASetsWon, 0.01f, labelStyle, playerTeamLabelStyle);
		DrawTeam(final.teamB, final.teamBSetsWon, 0.51f, labelStyle, playerTeamLabelStyle);
	}

	// The name above the flag, the sets won ("?" until played) below it.
	void DrawTeam(Team team, int setsWon, float x, GUIStyle style, GUIStyle playerStyle) {
		// Reassigning the parameter only changes the style used in this call; the caller's
		// labelStyle is untouched.
		if(team.id == GameControl.playerTeamId) {
			style = playerStyle;
		}
		GUI.Label(new Rect(ScreenInfo.GuiWidth * x, ScreenInfo.GuiHeight * 0.2f, ScreenInfo.GuiWidth * 0.48f, ScreenInfo.GuiHeight * 0.11f), team.StateToDisplay(), style);
		// Match starts both set counts at -1, so an unplayed final shows "?" here, while a 3 shows
		// as "3".
		GUI.Label(new Rect(ScreenInfo.GuiWidth * x, ScreenInfo.GuiHeight * 0.7f, ScreenInfo.GuiWidth * 0.48f, ScreenInfo.GuiHeight * 0.08f), setsWon < 0 ? "?" : setsWon.ToString(), style);
	}
}
