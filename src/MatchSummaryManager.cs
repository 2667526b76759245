/*
 * Builds the match summary screen from GameControl.matchSummaryData, both before a match and after
 * it. Start runs once: it stretches scene objects to the screen width, picks or resets the
 * stadium, sets the flags, title and group or round label, and fills the per-set score strings
 * only for a finished match. OnGUI redraws these cached strings on every GUI event with
 * immediate-mode labels, adds the victory or defeat banner and handles the edit-names button. It
 * draws nothing while the stats panel is open, and Update maps keys to that panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.SceneManagement;

public class MatchSummaryManager : MonoBehaviour {
	
	

	/// <summary>
	/// Each of these has its x position multiplied by ScreenInfo.WidthFactor once in Start.
	/// </summary>
	public Transform[] objectsToPosition;
	/// <summary>
	/// Each of these has both its x scale and its x position multiplied by ScreenInfo.WidthFactor
	/// in Start.
	/// </summary>
	public Transform[] objectsToScale;
	/// <summary>
	/// Start gives indices 0 and 2 team A's flag and indices 1 and 3 team B's, so the array needs
	/// at least four entries.
	/// </summary>
	public GameObject[] flags;
	
	private string title=string.Empty;
	private string groupName=string.Empty;
	
	/// <summary>
	/// Per-set score strings, where a is team A and b is team B. They stay "-" for sets not played,
	/// and for all sets when the match is unfinished, because Start returns before filling them.
	/// </summary>
	private string set1a="-";
	private string set1b="-";
	private string set2a="-";
	private string set2b="-";
	private string set3a="-";
	private string set3b="-";
	private string set4a="-";
	private string set4b="-";
	private string set5a="-";
	private string set5b="-";

	/// <summary>
	/// Built once in Start and drawn by OnGUI on every GUI event.
	/// </summary>
	private GUIStyle editBtnStyle;
	private Rect editBtnRect;
	
	public Button statsBtn;
	public Text statsText;
	public GameObject statsPanel;

	public RectTransform panelRect,canvasRect;

	public GameObject beforeMatchButtonsPanel;
	public Button drinkBtn;

	/// <summary>
	/// Loaded first thing in Start, before any style reads it; it is cast to Font wherever it is
	/// assigned.
	/// </summary>
	UnityEngine.Object francoisOneFont;





	void Start(){

		
		// Must run before editBtnStyle takes the font a few lines below.
		loadResource();

		//edit players button
		float editBtnHeight = ScreenInfo.GuiHeight * 0.05f,
			editBtnWidth=editBtnHeight*1.08f;
		// Centres the button horizontally with a width of 1.08 times its height. For example,
		// GuiHeight 800 gives a 40 by 43.2 button at x = GuiWidth/2 − 21.6 and y = 176.
		float x=ScreenInfo.GuiWidth*0.5f-editBtnWidth/2f;
		editBtnRect=new Rect(x,ScreenInfo.GuiHeight*0.22f,editBtnWidth,editBtnHeight);
		editBtnStyle=new GUIStyle();
		editBtnStyle.normal.background=(Texture2D)Resources.Load("MainMenuScene/editIcon");
		editBtnStyle.alignment=TextAnchor.MiddleCenter;
		editBtnStyle.normal.textColor=Color.white;
		editBtnStyle.active.textColor=new Color(131f/255f,131f/255f,131f/255f,1);
		editBtnStyle.font=francoisOneFont as Font;
		editBtnStyle.fontSize=(int)(25f*ScreenInfo.GuiFontFactor);
		
		// Localized play-button sprite; a finished match swaps it below for the exit sprite.
		GameObject.Find("Button").GetComponent<SpriteRenderer>().sprite=Resources.Load<Sprite>(TextManager.Get("TableScene/grajBtn"));


		Time.timeScale=1;
		
		BackgroundMusic.PlayMenu();
		
		
		//Position the stuff
		foreach(Transform t in objectsToPosition){
			Vector3 pos=t.position;
			pos.x*=ScreenInfo.WidthFactor;
			t.position=pos;
		}
		for(int i=0;i<objectsToScale.Count();i++){
			Transform t=objectsToScale[i];
			Vector3 scale=t.transform.localScale;
			scale.x*=ScreenInfo.WidthFactor;
			t.transform.localScale=scale;
			
			Vector3 pos=t.transform.position;
			pos.x*=ScreenInfo.WidthFactor;
			t.transform.position=pos;
		}

		// Sizes the panel from canvas height: a canvas 1000 high gives anchored y 211.38 and
		// height 173.8.
		panelRect.anchoredPosition=new Vector2(panelRect.anchoredPosition.x,canvasRect.sizeDelta.y*0.21138f);
		panelRect.sizeDelta=new Vector2(panelRect.sizeDelta.x,canvasRect.sizeDelta.y*0.1738f);

		if(GameControl.currentGameType==GameType.Tournament)
			WPManager.UpdateTile(GameControl.NextMatch());


		MatchSummaryData summaryData=GameControl.matchSummaryData;


		
		if(summaryData.matchFinished){
			
			if(GameControl.currentGameType==GameType.Tournament)
			StadiumManager.ResetStadiumForTournamentMatch();
			
			GameObject.Find("Button").GetComponent<SpriteRenderer>().sprite=Resources.Load<Sprite>(TextManager.Get("MatchSummaryScene/exit_summary_btn"));
		}
		else{
			// Unless the "stadiumChoose" pref is 1 and a stadium is already stored (non-negative),
			// a random stadium is set for the current game type. The pref is then set to 1, so
			// later visits keep that stadium.
			bool hasSetRandomStadium=PlayerPrefs.GetInt("stadiumChoose",0)==1;
			int stadium=GameControl.currentGameType==GameType.Tournament?StadiumManager.GetStadiumForTournamentMatch(): StadiumManager.GetStadiumForQuickMatch();
			if(!hasSetRandomStadium || stadium<0 ){
				if(GameControl.currentGameType==GameType.Tournament)
					StadiumManager.SetRandomStadiumForTournamentMatch();
				else
					StadiumManager.SetRandomStadiumForQuickMatch();
				PlayerPrefs.SetInt("stadiumChoose",1);
			}
			
			Camera.main.GetComponent<MatchSummaryButtons>().RefreshStadiumBtn();
		}

		// Flag sprites are looked up as "Flags/" followed by the team's state.
		Sprite sp=Resources.Load<Sprite>("Flags/"+summaryData.match.teamA.state);
		flags[0].GetComponent<SpriteRenderer>().sprite=sp;
		flags[2].GetComponent<SpriteRenderer>().sprite=sp;
		sp=Resources.Load<Sprite>("Flags/"+summaryData.match.teamB.state);
		flags[1].GetComponent<SpriteRenderer>().sprite=sp;
		flags[3].GetComponent<SpriteRenderer>().sprite=sp;

		// Semifinals and final share one title key; a game type that is neither tournament nor
		// quick match leaves title empty.
		if(GameControl.currentGameType==GameType.Tournament){
			if(GameControl.CurrentGroupStage()==TournamentStage.FirstGroupStage)
				title=TextManager.Get("PIERWSZA FAZA GRUPOWA");
			else if(GameControl.CurrentGroupStage()==TournamentStage.SecondGroupStage)
				title=TextManager.Get("DRUGA FAZA GRUPOWA");
			else if(GameControl.CurrentGroupStage()==TournamentStage.ThirdGroupStage)
				title=TextManager.Get("TRZECIA FAZA GRUPOWA");
			else if(GameControl.CurrentGroupStage()==TournamentStage.Semifinals)
				title=TextManager.Get("FAZA FINAŁOWA");
			else if(GameControl.CurrentGroupStage()==TournamentStage.Final)
				title=TextManager.Get("FAZA FINAŁOWA");
		}
		else if(GameControl.currentGameType==GameType.QuickMatch){
			title=TextManager.Get("SZYBKI MECZ");
		}


		
		if(GameControl.currentGameType==GameType.Tournament){
			// Group stages show the "Grupa " key plus the group name. A semifinal is number 1 only
			// when this match's team A plays in the first match returned for the semifinals;
			// otherwise it is number 2.
			if(GameControl.CurrentGroupStage()!=TournamentStage.Semifinals && GameControl.CurrentGroupStage()!=TournamentStage.Final)
				groupName=TextManager.Get("Grupa ")+summaryData.match.TeamsGroupName();
			else if(GameControl.CurrentGroupStage()==TournamentStage.Semifinals){
				List<Match> semis=GameControl.TournamentMatchesForSemifinals();
				if(semis[0].teamA.id==summaryData.match.teamA.id  || semis[0].teamB.id==summaryData.match.teamA.id )	groupName=TextManager.Get("PÓŁFINAŁ 1");
				else	groupName=TextManager.Get("PÓŁFINAŁ 2");
			}
			else if(GameControl.CurrentGroupStage()==TournamentStage.Final)
				groupName=TextManager.Get("FINAŁ");
		}
		else{
			groupName=string.Empty;
		}
		
		// The S shortcut in Update works only once the stats button is activated here.
		if(summaryData.matchFinished==true){
			
			beforeMatchButtonsPanel.SetActive(false);
			statsBtn.gameObject.SetActive(true);
			statsText.gameObject.SetActive(true);
			statsText.text=TextManager.Get("STATS");
		}

		List<Team> teams=new List<Team>();
		teams.Add(summaryData.match.teamA);
		teams.Add(summaryData.match.teamB);
		// Runs before the early return below, so names load for unplayed matches too.
		PlayerNamesLoader.Load(teams);

		
		if(summaryData.matchFinished==false) return;

		
		//sets
		if(summaryData.numOfSetsPlayed>=1){
			set1a=summaryData.teamASetsResult[0].ToString();
			set1b=summaryData.teamBSetsResult[0].ToString();
		}
		if(summaryData.numOfSetsPlayed>=2){
			set2a=summaryData.teamASetsResult[1].ToString();
			set2b=summaryData.teamBSetsResult[1].ToString();
		}
		if(summaryData.numOfSetsPlayed>=3){
			set3a=summaryData.teamASetsResult[2].ToString();
			set3b=summaryData.teamBSetsResult[2].ToString();
		}
		if(summaryData.numOfSetsPlayed>=4){
			set4a=summaryData.teamASetsResult[3].ToString();
			set4b=summaryData.teamBSetsResult[3].ToString();
		}
		if(summaryData.numOfSetsPlayed>=5){
			set5a=summaryData.teamASetsResult[4].ToString();
			set5b=summaryData.teamBSetsResult[4].ToString();
		}

	}

	void loadResource(){

		francoisOneFont = Resources.Load("Fonts/FrancoisOne");
	}

	
	void Update(){
		
		// Escape or Space closes the stats panel through StatsManager only while the panel is
		// open; otherwise these keys do nothing here.
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space)){
			if(statsPanel.activeSelf){
				StatsManager.BackBtnPressed();
			}
		}
		
		// S opens the statistics panel, as its button does, once the match is finished.
		if(Input.GetKeyDown(KeyCode.S) && statsBtn.gameObject.activeSelf){
			StatsBtnPressed();
		}
		
	}
	
	void OnGUI(){
		
		// While the panel is open nothing below runs, including the edit button and
		// LoadingScreen.DisplayGUI.
		if(statsPanel.activeSelf){
			return;
		}


		// The style is rebuilt on each call and then changed step by step, so every label takes
		// the size, colour and alignment set just before it. Reordering these lines changes how
		// the labels look.
		GUIStyle centerStyle=new GUIStyle();
		centerStyle.alignment=TextAnchor.MiddleCenter;
		centerStyle.normal.textColor=new Color(84f/255f,105f/255f,125f/255f,1);
		centerStyle.font=francoisOneFont as Font;
		centerStyle.fontSize=(int)(28f*ScreenInfo.GuiFontFactor);

		MatchSummaryData summaryData=GameControl.matchSummaryData;


		GUI.Label(new Rect(0,ScreenInfo.GuiHeight*0.100f,ScreenInfo.GuiWidth,ScreenInfo.GuiHeight*0.05f),groupName,centerStyle);



		centerStyle.normal.textColor=new Color(131f/255f,131f/255f,131f/255f,1);
		// Five columns sit at 16%, 33%, 51%, 68.5% and 85% of width, each 15% wide. Rows sit at
		// 80.5% of height for headers, 86% for team A and 92% for team B.
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.160f,ScreenInfo.GuiHeight*0.805f,ScreenInfo.GuiWidth*0.15f,ScreenInfo.GuiHeight*0.05f),TextManager.Get("Set")+" 1",centerStyle);
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.330f, ScreenInfo.GuiHeight*0.805f, ScreenInfo.GuiWidth*0.15f,ScreenInfo.GuiHeight*0.05f),TextManager.Get("Set")+" 2",centerStyle);
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.510f, ScreenInfo.GuiHeight*0.805f, ScreenInfo.GuiWidth*0.15f,ScreenInfo.GuiHeight*0.05f),TextManager.Get("Set")+" 3",centerStyle);
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.685f, ScreenInfo.GuiHeight*0.805f, ScreenInfo.GuiWidth*0.15f,ScreenInfo.GuiHeight*0.05f),TextManager.Get("Set")+" 4",centerStyle);
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.850f, ScreenInfo.GuiHeight*0.805f, ScreenInfo.GuiWidth*0.15f,ScreenInfo.GuiHeight*0.05f),TextManager.Get("Set")+" 5",centerStyle);

		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.160f,ScreenInfo.GuiHeight*0.860f,ScreenInfo.GuiWidth*0.15f,ScreenInfo.GuiHeight*0.05f),set1a,centerStyle);
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.330f, ScreenInfo.GuiHeight*0.860f, ScreenInfo.GuiWidth*0.15f,ScreenInfo.GuiHeight*0.05f),set2a,centerStyle);
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.510f, ScreenInfo.GuiHeight*0.860f, ScreenInfo.GuiWidth*0.15f,ScreenInfo.GuiHeight*0.05f),set3a,centerStyle);
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.685f, ScreenInfo.GuiHeight*0.860f, ScreenInfo.GuiWidth*0.15f,ScreenInfo.GuiHeight*0.05f),set4a,centerStyle);
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.850f, ScreenInfo.GuiHeight*0.860f, ScreenInfo.GuiWidth*0.15f,ScreenInfo.GuiHeight*0.05f),set5a,centerStyle);

		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.160f,ScreenInfo.GuiHeight*0.920f,ScreenInfo.GuiWidth*0.15f,ScreenInfo.GuiHeight*0.05f),set1b,centerStyle);
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.330f, ScreenInfo.GuiHeight*0.920f, ScreenInfo.GuiWidth*0.15f,ScreenInfo.GuiHeight*0.05f),set2b,centerStyle);
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.510f, ScreenInfo.GuiHeight*0.920f, ScreenInfo.GuiWidth*0.15f,ScreenInfo.GuiHeight*0.05f),set3b,centerStyle);
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.685f, ScreenInfo.GuiHeight*0.920f, ScreenInfo.GuiWidth*0.15f,ScreenInfo.GuiHeight*0.05f),set4b,centerStyle);
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.850f, ScreenInfo.GuiHeight*0.920f, ScreenInfo.GuiWidth*0.15f,ScreenInfo.GuiHeight*0.05f),set5b,centerStyle);



		//results and labels
		centerStyle.normal.textColor=Color.white;
		centerStyle.alignment=TextAnchor.MiddleLeft;
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.050f, 0, ScreenInfo.GuiWidth*0.5f,ScreenInfo.GuiHeight*0.09f),title,centerStyle);
		centerStyle.alignment=TextAnchor.MiddleCenter;
		centerStyle.fontSize=(int)(35f*ScreenInfo.GuiFontFactor);
		centerStyle.normal.textColor=new Color(11f/255f,114f/255f,210f/255f,1);
		GUI.Label(new Rect(0, ScreenInfo.GuiHeight*0.35f,ScreenInfo.GuiWidth,ScreenInfo.GuiHeight*0.09f),"VS",centerStyle);
		centerStyle.wordWrap=true;
		centerStyle.fontSize=(int)(32f*ScreenInfo.GuiFontFactor);
		centerStyle.normal.textColor=new Color(131f/255f,131f/255f,131f/255f,1);
		
		// Copies centerStyle as it stands now (size 32, word wrap, centred) and changes only the
		// colour, to highlight a team.
		GUIStyle teamStyle=new GUIStyle(centerStyle);
		teamStyle.normal.textColor=new Color(9f/255f,113f/255f,210f/255f,1);
		
		// A negative sets-won count is shown as "?".
		string teamAResultStr=summaryData.match.teamASetsWon<0?"?":summaryData.match.teamASetsWon+"";
		string teamBResultStr=summaryData.match.teamBSetsWon<0?"?":summaryData.match.teamBSetsWon+"";
		
		GUIStyle style=centerStyle;
		// Team A is highlighted when it is the player's team or in any quick match. Team B is
		// highlighted only when it is the player's team in a non-quick game, so quick matches
		// treat team A as the player's side.
		if(summaryData.match.teamA.id==GameControl.playerTeamId || GameControl.currentGameType==GameType.QuickMatch)
			style=teamStyle;
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.010f, ScreenInfo.GuiHeight*0.190f, ScreenInfo.GuiWidth*0.48f,ScreenInfo.GuiHeight*0.11f),summaryData.match.teamA.StateToDisplay(),style);
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.010f, ScreenInfo.GuiHeight*0.500f, ScreenInfo.GuiWidth*0.48f,ScreenInfo.GuiHeight*0.08f),teamAResultStr,style);
		style=centerStyle;
		if(summaryData.match.teamB.id==GameControl.playerTeamId && GameControl.currentGameType!=GameType.QuickMatch)
			style=teamStyle;
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.510f, ScreenInfo.GuiHeight*0.190f, ScreenInfo.GuiWidth*0.48f,ScreenInfo.GuiHeight*0.11f),summaryData.match.teamB.StateToDisplay(),style);
		GUI.Label(new Rect(ScreenInfo.GuiWidth*0.510f, ScreenInfo.GuiHeight*0.500f, ScreenInfo.GuiWidth*0.48f,ScreenInfo.GuiHeight*0.08f),teamBResultStr,style);
		
		// Victory or lose label
		if(summaryData.matchFinished){
			// Defaults to the victory key. In a tournament, defeat shows only when the player's
			// team won fewer sets, so equal counts or a match without the player's team show
			// victory. In a quick match, defeat shows when team A won fewer sets than team B.
			centerStyle.fontSize=(int)(60f*ScreenInfo.GuiFontFactor);
			string result=TextManager.Get("ZWYCIĘSTWO");
			int teamId=GameControl.playerTeamId;
			if(GameControl.currentGameType==GameType.Tournament){
				if((summaryData.match.teamA.id==teamId && summaryData.match.teamASetsWon<summaryData.match.teamBSetsWon)
				  || (summaryData.match.teamB.id==teamId && summaryData.match.teamBSetsWon<summaryData.match.teamASetsWon))
					result=TextManager.Get("PORAŻKA");
			}else if (GameControl.currentGameType==GameType.QuickMatch){
				if(summaryData.match.teamASetsWon<summaryData.match.teamBSetsWon)
					result=TextManager.Get("PORAŻKA");
			}

			GUI.Label(new Rect(0,ScreenInfo.GuiHeight*0.66f,ScreenInfo.GuiWidth,ScreenInfo.GuiHeight*0.1f),result,centerStyle);
		}
		
		
		// Records this scene as the one to return to and sets the "DontResetBall" pref to 1. It
		// then starts the names editor on team A's state when team A is the player's team,
		// otherwise on team B's state.
		if(GUI.Button(editBtnRect,string.Empty,editBtnStyle)){
			GameControl.sceneBeforeNamesEditor="MatchSummaryScene";
			PlayerPrefs.SetInt("DontResetBall",1);
			if(summaryData.match.teamA.id==GameControl.playerTeamId)
				GameControl.namesEditor_firstCountry=summaryData.match.teamA.state;
			else
				GameControl.namesEditor_firstCountry=summaryData.match.teamB.state;
			SceneManager.LoadScene("NamesEditScene");
		}
		
		// Called at the end of every GUI pass that draws the summary.
		LoadingScreen.DisplayGUI();
	}
	
	/// <summary>
	/// Reached from the stats button and the S key. Opening the panel also stops OnGUI drawing and
	/// turns on the Escape/Space handling in Update.
	/// </summary>
	public void StatsBtnPressed(){
		statsPanel.SetActive (true);
	}
}
