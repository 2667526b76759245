/*
 * At scene start, stretches the x positions of the assigned transforms (and the x scale of the
 * second array) by ScreenInfo.WidthFactor. It then picks the winner of the tournament final by
 * sets won, shows that team's flag sprite and stores the name that OnGUI draws. OnGUI rebuilds its
 * style on every GUI pass and draws a heading, the winner's name, an optional hint and a stage
 * title. Start must run first, because it fills winnerName and drawText.
 */
using UnityEngine;
using System;
using System.Linq;

public class PlayerFinalVictoryManager : MonoBehaviour {

	public Transform[] objectsToPosition;
	public Transform[] objectsToScale;
	public GameObject flag;

	private string winnerName=string.Empty;
	private bool drawText=false;

	void Start() {
		// The sprite path comes from a TextManager lookup rather than a fixed resource name.
		GameObject.Find ("Button").GetComponent<SpriteRenderer> ().sprite=Resources.Load<Sprite>(TextManager.Get("FinalScene/exitBtn"));
		foreach(Transform t in objectsToPosition) {
			Vector3 pos=t.position;
			pos.x*=ScreenInfo.WidthFactor;
			t.position=pos;
		}

		// Both the x scale and the x position are multiplied, so these objects widen and move with
		// the screen. With x = 2 and WidthFactor = 1.5, the object moves to x = 3.
		for(int i=0;i<objectsToScale.Count();i++) {
			Transform t=objectsToScale[i];
			Vector3 scale=t.transform.localScale;
			scale.x*=ScreenInfo.WidthFactor;
			t.transform.localScale=scale;
			Vector3 pos=t.transform.position;
			pos.x *= ScreenInfo.WidthFactor;
			t.transform.position=pos;
		}

		Match m = GameControl.TournamentFinalMatch ();
		Team winner = m.teamA;
		// Only a strict sets lead makes teamB the winner, so equal sets leave teamA.
		if (m.teamBSetsWon > m.teamASetsWon)
			winner = m.teamB;
		Sprite flagImage = Resources.Load<Sprite> ("Flags/" + winner.state);
		flag.GetComponent<SpriteRenderer>().sprite=flagImage;

		winnerName=winner.StateToDisplay();
		// The hint label below the winner is drawn only when the tournament difficulty is not
		// HARD.
		if (GameControl.tournamentDifficulty != GameManager.HARD) {
			drawText = true;
		}

	}

	void OnGUI() { 

		// OnGUI builds a new style and loads the font on every call, and it can be called several
		// times per frame.
		GUIStyle style = new GUIStyle();
		style.alignment=TextAnchor.MiddleCenter;
		style.wordWrap=true;
		style.normal.textColor=new Color(163.0f/255.0f,122.0f/255.0f,0);
		style.font=Resources.Load("Fonts/FrancoisOne") as Font;

		style.fontSize=(int)(32f*ScreenInfo.GuiFontFactor);
		GUI.Label(new Rect(0,ScreenInfo.GuiHeight*0.1f,ScreenInfo.GuiWidth,ScreenInfo.GuiHeight*0.05f),TextManager.Get("ZWYCIĘSTWO")+" !",style);

		style.fontSize=(int)(30f*ScreenInfo.GuiFontFactor);
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.05f,ScreenInfo.GuiHeight*0.52f,ScreenInfo.GuiWidth*0.4f,ScreenInfo.GuiHeight*0.08f),winnerName,style);

		style.normal.textColor=new Color(129.0f/255.0f,136.0f/255.0f,143.0f/255.0f);
		if (drawText) {
			GUI.Label(new Rect(ScreenInfo.GuiWidth*0.05f,ScreenInfo.GuiHeight*0.8f,ScreenInfo.GuiWidth*0.9f,ScreenInfo.GuiHeight*0.2f),TextManager.Get("Teraz spróbuj zdobyć puchar na wyższym poziomie trudności!"),style);
		}

		style.normal.textColor=Color.white;

		GUI.Label(new Rect(0,0,ScreenInfo.GuiWidth*0.5f,ScreenInfo.GuiHeight*0.09f),TextManager.Get("FAZA FINAŁOWA"),style);

	}
}
