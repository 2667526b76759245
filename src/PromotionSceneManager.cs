/*
 * Shows the teams that advanced after a group stage, using GameControl.promotionData. Start widens
 * the layout by ScreenInfo.WidthFactor and turns on either the second-stage or the third-stage
 * object. It then fills the flag renderers, with groups A–D of four teams for ToSecondStage and
 * groups E–F of three otherwise. OnGUI draws a heading and a stage title, then hands off to one of
 * two drawing methods. Those lay out each team's display name in the same order as its flag and
 * colour the player's team differently. data and the font are set in Start and read on every GUI
 * pass, so OnGUI relies on Start having run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PromotionSceneManager : MonoBehaviour {

	public Transform[] objectsToPosition;
	public Transform[] objectsToScale;
	/// <summary>
	/// Each of a_flags to d_flags must hold at least four renderers, and e_flags and f_flags at
	/// least three, because Start indexes them by fixed counts.
	/// </summary>
	public SpriteRenderer[] a_flags;
	public SpriteRenderer[] b_flags;
	public SpriteRenderer[] c_flags;
	public SpriteRenderer[] d_flags;
	public SpriteRenderer[] e_flags;
	public SpriteRenderer[] f_flags;
	
	public GameObject secondStage;
	public GameObject thirdStage;

	/// <summary>
	/// Set once in Start and read by every OnGUI pass.
	/// </summary>
	PromotionData data;
	/// <summary>
	/// Loaded once by loadResources and cast to Font each time a style is built.
	/// </summary>
	private Object francoisOneFont;

	
	void Start() {
		loadResources ();
		GameObject.Find ("Button").GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> (
			TextManager.Get("MatchSummaryScene/exit_summary_btn"));
		foreach(Transform t in objectsToPosition) {
			Vector3 pos=t.position;
			pos.x*=ScreenInfo.WidthFactor;
			t.position=pos;
		}
		
		for(int i=0;i<objectsToScale.Count();i++) {
			Transform t=objectsToScale[i];
			Vector3 scale=t.transform.localScale;
			scale.x*=ScreenInfo.WidthFactor;
			t.transform.localScale=scale;
			Vector3 pos=t.transform.position;
			pos.x *= ScreenInfo.WidthFactor;
			t.transform.position=pos;
		}

		data = GameControl.promotionData;
		// Any promotionType other than ToSecondStage takes the third-stage branch.
		if (data.promotionType == PromotionType.ToSecondStage) {
			secondStage.SetActive (true);
			thirdStage.SetActive (false);

			// The switch pairs loop index 0–3 with a flag array and its group list, so one inner
			// loop serves all four groups.
			for (int i = 0; i < 4; i++) {
				SpriteRenderer[] sprites = null;
				List<Team> group = null;
				switch (i){
				case 0:
					sprites=a_flags;
					group=data.groupA;
					break;
				case 1:
					sprites=b_flags;
					group=data.groupB;
					break;
				case 2:
					sprites=c_flags;
					group=data.groupC;
					break;
				case 3:
					sprites=d_flags;
					group=data.groupD;
					break;
				}

				// Each group list needs at least four teams. Team j's flag goes to renderer j,
				// loaded from "Flags/" plus the team's state.
				for (int j = 0; j < 4; j++) {
					Sprite flagImage = Resources.Load<Sprite> ("Flags/" + group[j].state);
					sprites[j].sprite=flagImage;
				}
			}

		} else {
			secondStage.SetActive (false);
			thirdStage.SetActive (true);
			for (int i = 0; i < 2; i++) {
				SpriteRenderer[] sprites=null;
				List<Team> group=null;
				switch (i){
				case 0:
					sprites=e_flags;
					group=data.groupE;
					break;
				case 1:
					sprites=f_flags;
					group=data.groupF;
					break;
				}
				
				// Groups E and F are read only up to index 2, so three teams and three renderers
				// per group are enough here.
				for (int j = 0; j < 3; j++) {
					Sprite flagImage = Resources.Load<Sprite> ("Flags/" + group[j].state);
					sprites[j].sprite=flagImage;
				}
			}
		}

	}

	void loadResources()
	{
		francoisOneFont = Resources.Load ("Fonts/FrancoisOne");
	}

	void OnGUI() { 

		GUIStyle style = new GUIStyle();
		style.alignment=TextAnchor.MiddleCenter;
		style.normal.textColor=new Color(84/255.0f,105/255.0f,125/255.0f);
		style.font=francoisOneFont as Font;
		style.fontSize=(int)(28f*ScreenInfo.GuiFontFactor);
		GUI.Label(new Rect(0,ScreenInfo.GuiHeight*0.1f,ScreenInfo.GuiWidth,ScreenInfo.GuiHeight*0.05f),
		          TextManager.Get("Awans wywalczyły zespoły"), style);

		style.normal.textColor=Color.white;
		// The stage title is drawn left-aligned in the top strip. Only ToThirdStage switches it to
		// the second title; every other value keeps the first.
		style.alignment=TextAnchor.MiddleLeft;
		string text=TextManager.Get("PIERWSZA FAZA GRUPOWA");
		if (data.promotionType == PromotionType.ToThirdStage) {
			text=TextManager.Get("DRUGA FAZA GRUPOWA");
		}
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.05f,0,ScreenInfo.GuiWidth*0.5f,ScreenInfo.GuiHeight*0.09f),text,
		          style);

		if (data.promotionType == PromotionType.ToSecondStage) {
			DrawPromotionToSecondStage();
		}
		else {
			DrawPromotionToThirdStage();
		}


	}

	/// <summary>
	/// Splits the screen into four half-width quadrants: A and B on top with headers at 0.2 of the
	/// height, and C and D below with headers at 0.62. Inside each quadrant, the four teams sit in
	/// a 2×2 grid. Columns start at 0.01 and 0.26 of the width (or 0.515 and 0.76 on the right),
	/// and rows at 0.345 and 0.5 (or 0.765 and 0.92). For example, group B team 1 is drawn at x =
	/// 0.76 × GuiWidth, y = 0.345 × GuiHeight.
	/// </summary>
	void DrawPromotionToSecondStage() {
		GUIStyle style = new GUIStyle();
		style.alignment=TextAnchor.MiddleCenter;
		style.normal.textColor=new Color(131/255.0f,131/255.0f,131/255.0f);
		style.font=francoisOneFont as Font;
		style.fontSize=(int)(28f*ScreenInfo.GuiFontFactor);
		style.wordWrap=true;

		GUI.Label(new Rect(0,ScreenInfo.GuiHeight*0.2f,ScreenInfo.GuiWidth*0.5f,ScreenInfo.GuiHeight*0.05f),
		          TextManager.Get("Grupa ")+"A", style);
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.5f,ScreenInfo.GuiHeight*0.2f,ScreenInfo.GuiWidth*0.5f,ScreenInfo.GuiHeight*0.05f),
		          TextManager.Get("Grupa ")+"B", style);
		GUI.Label(new Rect(0,ScreenInfo.GuiHeight*0.62f,ScreenInfo.GuiWidth*0.5f,ScreenInfo.GuiHeight*0.05f),
		          TextManager.Get("Grupa ")+"C", style);
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.5f,ScreenInfo.GuiHeight*0.62f,ScreenInfo.GuiWidth*0.5f,ScreenInfo.GuiHeight*0.05f),
		          TextManager.Get("Grupa ")+"D", style);

		style.fontSize=(int)(19f*ScreenInfo.GuiFontFactor);
		// styleUs is copied after the font size drops to 19, so the highlight shares that size and
		// differs only in text colour. Copying it before that step would keep size 28.
		GUIStyle styleUs = new GUIStyle (style);
		styleUs.normal.textColor = new Color (9f/255,113f/255,211f/255);
		GUIStyle teamStyle;
		// A team gets the highlight style when its id equals GameControl.playerTeamId; every other
		// team gets the plain style.
		if (data.groupA [0].id == GameControl.playerTeamId) {
			teamStyle=styleUs;
		}else{
			teamStyle=style;
		}
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.01f,ScreenInfo.GuiHeight*0.345f,ScreenInfo.GuiWidth*0.23f,ScreenInfo.GuiHeight*0.07f),data.groupA[0].StateToDisplay(),teamStyle);
		if (data.groupA [1].id == GameControl.playerTeamId) {
			teamStyle=styleUs;
		}else{
			teamStyle=style;
		}
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.26f,ScreenInfo.GuiHeight*0.345f,ScreenInfo.GuiWidth*0.23f,ScreenInfo.GuiHeight*0.07f),data.groupA[1].StateToDisplay(),teamStyle);
		if (data.groupA [2].id == GameControl.playerTeamId) {
			teamStyle=styleUs;
		}else{
			teamStyle=style;
		}
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.01f,ScreenInfo.GuiHeight*0.5f,ScreenInfo.GuiWidth*0.23f,ScreenInfo.GuiHeight*0.07f),data.groupA[2].StateToDisplay(),teamStyle);
		if (data.groupA [3].id == GameControl.playerTeamId) {
			teamStyle=styleUs;
		}else{
			teamStyle=style;
		}
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.26f,ScreenInfo.GuiHeight*0.5f,ScreenInfo.GuiWidth*0.23f,ScreenInfo.GuiHeight*0.07f),data.groupA[3].StateToDisplay(),teamStyle);

		if (data.groupB [0].id == GameControl.playerTeamId) {
			teamStyle=styleUs;
		}else{
			teamStyle=style;
		}
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.515f,ScreenInfo.GuiHeight*0.345f,ScreenInfo.GuiWidth*0.23f,ScreenInfo.GuiHeight*0.07f),data.groupB[0].StateToDisplay(),teamStyle);
		if (data.groupB [1].id == GameControl.playerTeamId) {
			teamStyle=styleUs;
		}else{
			teamStyle=style;
		}
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.76f,ScreenInfo.GuiHeight*0.345f,ScreenInfo.GuiWidth*0.23f,ScreenInfo.GuiHeight*0.07f),data.groupB[1].StateToDisplay(),teamStyle);
		if (data.groupB [2].id == GameControl.playerTeamId) {
			teamStyle=styleUs;
		}else{
			teamStyle=style;
		}
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.515f,ScreenInfo.GuiHeight*0.5f,ScreenInfo.GuiWidth*0.23f,ScreenInfo.GuiHeight*0.07f),data.groupB[2].StateToDisplay(),teamStyle);
		if (data.groupB [3].id == GameControl.playerTeamId) {
			teamStyle=styleUs;
		}else{
			teamStyle=style;
		}
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.76f,ScreenInfo.GuiHeight*0.5f,ScreenInfo.GuiWidth*0.23f,ScreenInfo.GuiHeight*0.07f),data.groupB[3].StateToDisplay(),teamStyle);

		
		if (data.groupC [0].id == GameControl.playerTeamId) {
			teamStyle=styleUs;
		}else{
			teamStyle=style;
		}
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.01f,ScreenInfo.GuiHeight*0.765f,ScreenInfo.GuiWidth*0.23f,ScreenInfo.GuiHeight*0.07f),data.groupC[0].StateToDisplay(),teamStyle);
		if (data.groupC [1].id == GameControl.playerTeamId) {
			teamStyle=styleUs;
		}else{
			teamStyle=style;
		}
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.26f,ScreenInfo.GuiHeight*0.765f,ScreenInfo.GuiWidth*0.23f,ScreenInfo.GuiHeight*0.07f),data.groupC[1].StateToDisplay(),teamStyle);
		if (data.groupC [2].id == GameControl.playerTeamId) {
			teamStyle=styleUs;
		}else{
			teamStyle=style;
		}
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.01f,ScreenInfo.GuiHeight*0.92f,ScreenInfo.GuiWidth*0.23f,ScreenInfo.GuiHeight*0.07f),data.groupC[2].StateToDisplay(),teamStyle);
		if (data.groupC [3].id == GameControl.playerTeamId) {
			teamStyle=styleUs;
		}else{
			teamStyle=style;
		}
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.26f,ScreenInfo.GuiHeight*0.92f,ScreenInfo.GuiWidth*0.23f,ScreenInfo.GuiHeight*0.07f),data.groupC[3].StateToDisplay(),teamStyle);


		if (data.groupD [0].id == GameControl.playerTeamId) {
			teamStyle=styleUs;
		}else{
			teamStyle=style;
		}
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.515f,ScreenInfo.GuiHeight*0.765f,ScreenInfo.GuiWidth*0.23f,ScreenInfo.GuiHeight*0.07f),data.groupD[0].StateToDisplay(),teamStyle);
		if (data.groupD [1].id == GameControl.playerTeamId) {
			teamStyle=styleUs;
		}else{
			teamStyle=style;
		}
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.76f,ScreenInfo.GuiHeight*0.765f,ScreenInfo.GuiWidth*0.23f,ScreenInfo.GuiHeight*0.07f),data.groupD[1].StateToDisplay(),teamStyle);
		if (data.groupD [2].id == GameControl.playerTeamId) {
			teamStyle=styleUs;
		}else{
			teamStyle=style;
		}
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.515f,ScreenInfo.GuiHeight*0.92f,ScreenInfo.GuiWidth*0.23f,ScreenInfo.GuiHeight*0.07f),data.groupD[2].StateToDisplay(),teamStyle);
		if (data.groupD [3].id == GameControl.playerTeamId) {
			teamStyle=styleUs;
		}else{
			teamStyle=style;
		}
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.76f,ScreenInfo.GuiHeight*0.92f,ScreenInfo.GuiWidth*0.23f,ScreenInfo.GuiHeight*0.07f),data.groupD[3].StateToDisplay(),teamStyle);


	}

	/// <summary>
	/// Two full-width group headers, E at 0.2 and F at 0.6 of the height, sit above rows of three
	/// names. Columns start at 0.035, 0.35 and 0.66 of the width, each 0.3 wide. The rows are at
	/// 0.4 for E and 0.803 for F.
	/// </summary>
	void DrawPromotionToThirdStage() {
		GUIStyle style = new GUIStyle();
		style.alignment=TextAnchor.MiddleCenter;
		style.normal.textColor=new Color(131/255.0f,131/255.0f,131/255.0f);
		style.font=francoisOneFont as Font;
		style.fontSize=(int)(35f*ScreenInfo.GuiFontFactor);
		style.wordWrap=true;

		GUI.Label(new Rect(0,ScreenInfo.GuiHeight*0.2f,ScreenInfo.GuiWidth,ScreenInfo.GuiHeight*0.05f),
		          TextManager.Get("Grupa ")+"E", style);
		GUI.Label(new Rect(0,ScreenInfo.GuiHeight*0.6f,ScreenInfo.GuiWidth,ScreenInfo.GuiHeight*0.05f),
		          TextManager.Get("Grupa ")+"F", style);

		style.fontSize=(int)(25f*ScreenInfo.GuiFontFactor);
		// As in the second-stage layout, the copy is made after the font size is set to 25, so
		// only the text colour differs.
		GUIStyle styleUs = new GUIStyle (style);
		styleUs.normal.textColor = new Color (9f/255,113f/255,211f/255);
		GUIStyle teamStyle;
		if (data.groupE [0].id == GameControl.playerTeamId) {
			teamStyle=styleUs;
		}else{
			teamStyle=style;
		}
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.035f,ScreenInfo.GuiHeight*0.4f,ScreenInfo.GuiWidth*0.3f,ScreenInfo.GuiHeight*0.1f),data.groupE[0].StateToDisplay(),teamStyle);
		if (data.groupE [1].id == GameControl.playerTeamId) {
			teamStyle=styleUs;
		}else{
			teamStyle=style;
		}
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.35f,ScreenInfo.GuiHeight*0.4f,ScreenInfo.GuiWidth*0.3f,ScreenInfo.GuiHeight*0.1f),data.groupE[1].StateToDisplay(),teamStyle);
		if (data.groupE [2].id == GameControl.playerTeamId) {
			teamStyle=styleUs;
		}else{
			teamStyle=style;
		}
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.66f,ScreenInfo.GuiHeight*0.4f,ScreenInfo.GuiWidth*0.3f,ScreenInfo.GuiHeight*0.1f),data.groupE[2].StateToDisplay(),teamStyle);

		if (data.groupF [0].id == GameControl.playerTeamId) {
			teamStyle=styleUs;
		}else{
			teamStyle=style;
		}
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.035f,ScreenInfo.GuiHeight*0.803f,ScreenInfo.GuiWidth*0.3f,ScreenInfo.GuiHeight*0.1f),data.groupF[0].StateToDisplay(),teamStyle);
		if (data.groupF [1].id == GameControl.playerTeamId) {
			teamStyle=styleUs;
		}else{
			teamStyle=style;
		}
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.35f,ScreenInfo.GuiHeight*0.803f,ScreenInfo.GuiWidth*0.3f,ScreenInfo.GuiHeight*0.1f),data.groupF[1].StateToDisplay(),teamStyle);
		if (data.groupF [2].id == GameControl.playerTeamId) {
			teamStyle=styleUs;
		}else{
			teamStyle=style;
		}
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.66f,ScreenInfo.GuiHeight*0.803f,ScreenInfo.GuiWidth*0.3f,ScreenInfo.GuiHeight*0.1f),data.groupF[2].StateToDisplay(),teamStyle);
	}
}
