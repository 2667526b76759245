/*
 * Shows a group's match list and standings table as two touch-scrollable immediate-mode GUI
 * tables, plus a dropdown for choosing the group. Start scales the scene objects and fixes the
 * on-screen rectangles, then calls RefreshScene to pull the player's group from GameControl, and
 * only then LoadResource, because the flag lists are built from the loaded data. OnGUI redraws
 * everything each frame from the cached sorted lists and the parallel flag lists. Update notices a
 * group change in the dropdown, reloads, and turns single-finger drags into scroll offsets. A
 * one-time game-over popup halts Update until the player dismisses it or leaves the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TableSceneManager : MonoBehaviour
{
	/// <summary>
	/// Only the x coordinate of each of these is multiplied by ScreenInfo.WidthFactor in Start, so
	/// their vertical layout stays as placed in the scene.
	/// </summary>
	public Transform[] objectsToPosition;
	/// <summary>
	/// Both bars get their x scale and x position stretched by WidthFactor in Start, before their
	/// screen positions are measured for the table rectangles.
	/// </summary>
	public Transform topBar;
	public Transform bottomBar;
	
	//list of group names 
	public GroupDropDown groupNameDropDown;
	
	//loads with info from gameControler singleton
	private List<TournamentParticipant> dataForPointsTable;
	/// <summary>
	/// Kept sorted, and row i always matches entry i of matchTeamAFlags and matchTeamBFlags, so any
	/// reload or resort must be followed by LoadFlagResource.
	/// </summary>
	private List<Match> dataForMatchesTable;
	//sets when groupName from gameControler changes
	private string currentlyDisplayedGroupName;
	
	//position of scroll container
	private float pointsTableY;
	/// <summary>
	/// Points table height runs from its top edge to the bottom of the GUI area, e.g. GuiHeight
	/// 1000 and top 600 give 400.
	/// </summary>
	private float pointsTableH;
	private float matchesTableY;
	/// <summary>
	/// Matches table height is the span between the bottom of TopBar and the top of BottomBar, in
	/// GUI (top-left origin) coordinates.
	/// </summary>
	private float matchesTableH;
	/// <summary>
	/// One row height, 6% of GuiHeight, is shared by both tables and by the auto-scroll math in
	/// RefreshNextMatchId.
	/// </summary>
	private float matchesTableRowH;
	
	/// <summary>
	/// Base size that Start multiplies by GuiFontFactor once, so a later Start call would compound
	/// the scaling.
	/// </summary>
	private int fontSizeForTables=19;
	
	/// <summary>
	/// Both rectangles serve twice: as GUILayout areas in OnGUI and as hit areas for touch
	/// scrolling in Update.
	/// </summary>
	private Rect matchesTableRect;
	private Rect pointsTableRect;

	/// <summary>
	/// Left edge of the dropdown, set in RefreshScene and used in OnGUI to end the stage label just
	/// before the dropdown.
	/// </summary>
	private float dropDownX;
	
	/// <summary>
	/// Index into dataForMatchesTable of the first match with a negative teamASetsWon, or -1 when
	/// there is none.
	/// </summary>
	private int nextMatchId;
	/// <summary>
	/// While true, Update returns at once and OnGUI draws the modal popup over the tables.
	/// </summary>
	private bool showGameOverPopup = false;
	private Rect gameOverRect;
	
	//element for popup background
	private Texture2D tex ; 
	
	// scroll position container
	private Vector2 matchesTableScrollPosition;
	private Vector2 pointsTableScrollPosition;
	//active table in tableStethod
	private PointsTableSection pointsTableSection;
	
	/// <summary>
	/// Stored as plain Object and cast to Font or Texture2D wherever a GUIStyle needs it.
	/// </summary>
	private Object francoisOneFont;
	private Object popUpBackground;
	private Object matchCellGreyBackground;
	private Object matchCellYellowBackground;
	private Object teamCellGreyBackground;
	private Object teamCellGreenBackground;
	private Object popUpYesBackground;
	private Object popUpYesPressedBackground;
	private Object popUpNoBackground;
	private Object popUpNoPressedBackground;
	/// <summary>
	/// The three flag lists are index-parallel to the data lists and are rebuilt together in
	/// LoadFlagResource.
	/// </summary>
	private List<Object> matchTeamAFlags;
	private List<Object> matchTeamBFlags;
	private List<Object> tournamentTeamFlags;

	// Use this for initialization
	void Start ()
	{
		// Each button sprite path comes through TextManager, so the localised key decides which
		// image appears.
		GameObject.Find("MatchesBtn").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(TextManager.Get("TableScene/meczeBtn"));
		GameObject.Find("MatchesBtnPressed").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(TextManager.Get("TableScene/meczeSelectedBtn"));
		GameObject.Find("SetsBtn").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(TextManager.Get("TableScene/setyBtn"));
		GameObject.Find("SetsBtnPressed").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(TextManager.Get("TableScene/setySelectedBtn"));
		GameObject.Find("SmallPointsBtn").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(TextManager.Get("TableScene/malePunktyBtn"));
		GameObject.Find("SmallPointsBtnPressed").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(TextManager.Get("TableScene/malePunktySelectedBtn"));
		
		// Font scaling happens here only; the tables read the already scaled value each frame.
		fontSizeForTables = (int)(fontSizeForTables * ScreenInfo.GuiFontFactor);
		foreach(Transform objectToPosition in objectsToPosition)
		{
			// Multiplying x by the width factor spreads objects horizontally from the world origin
			// for wider screens.
			Vector3 pos = objectToPosition.position; pos.x *= ScreenInfo.WidthFactor; objectToPosition.position = pos;
		}
		foreach(Transform bar in new Transform[]{ topBar, bottomBar})
		{
			Vector3 scale = bar.transform.localScale;  scale.x *= ScreenInfo.WidthFactor; bar.transform.localScale = scale;
			Vector3 pos = bar.transform.position; pos.x *= ScreenInfo.WidthFactor; bar.transform.position = pos;
		}
		
		//get screen positions of objects in Unity scene
		//and store them in Rect structures to draw scrollContainer in calculated position at Ongui
		
		
		Vector3 bottomPositionY = new Vector3(0,GameObject.Find("BottomBar").transform.localScale.y/2 + 12,0);
		// The offset 15 puts this point above BottomBar's top edge, and it is the lower limit of
		// the matches table; the offset 12 above marks the points table's top, below the bar.
		Vector3 bottomPositionY2 = new Vector3(0,GameObject.Find("BottomBar").transform.localScale.y/2 + 15,0);

		// WorldToScreenPoint gives a bottom-left origin, which is why the y values below are
		// subtracted from GuiHeight to get GUI coordinates.
		Vector2 fromTop = Camera.main.WorldToScreenPoint(GameObject.Find("BottomBar").transform.position - bottomPositionY);
		Vector2 fromBottom = Camera.main.WorldToScreenPoint(GameObject.Find("BottomBar").transform.position + bottomPositionY2);
		//convert positon to Over
		pointsTableY = ScreenInfo.GuiHeight - fromTop.y;
		pointsTableH = ScreenInfo.GuiHeight -pointsTableY;
		pointsTableRect = new Rect(0, (pointsTableY), ScreenInfo.GuiWidth, (pointsTableH) );
		
		
		Vector3 topPositionY = new Vector3(0,GameObject.Find("TopBar").transform.localScale.y/2 + 12,0);
		// Point 12 units below TopBar's lower edge becomes the top of the matches table.
		fromTop = Camera.main.WorldToScreenPoint(GameObject.Find("TopBar").transform.position - topPositionY);
		matchesTableY = ScreenInfo.GuiHeight - fromTop.y;
		matchesTableH = ScreenInfo.GuiHeight - fromBottom.y - matchesTableY;
		matchesTableRowH = ScreenInfo.GuiHeight * 0.06f;
		matchesTableRect = new Rect(0, matchesTableY, ScreenInfo.GuiWidth, matchesTableH);
		
				
		// A single half-transparent black pixel, stretched over the whole screen in OnGUI, dims
		// everything behind the game-over popup.
		tex = new Texture2D(1,1);
		tex.SetPixel(0,0,new Color(0.0f, 0.0f, 0.0f, 0.5f) );
		tex.Apply();

		// Must follow the rect and row-height setup above, since RefreshNextMatchId reads
		// matchesTableRowH and matchesTableH, and must precede LoadResource, whose flag loading
		// walks the data lists filled here.
		RefreshScene() ;
		LoadResource();
	}

	private void LoadResource()
	{
		// Textures and font are loaded once; the popup button images go through TextManager like
		// the scene buttons.
		francoisOneFont = Resources.Load("Fonts/FrancoisOne");
		popUpBackground = Resources.Load("Popup/popup_bg");
		matchCellGreyBackground = Resources.Load("TableScene/matchCellGray");
		matchCellYellowBackground = Resources.Load("TableScene/matchCellYellow");
		teamCellGreyBackground = Resources.Load("TableScene/teamCellGray");
		teamCellGreenBackground = Resources.Load("TableScene/teamCellGreen");
		popUpYesBackground = Resources.Load(TextManager.Get("Popup/popup_yes"));
		popUpYesPressedBackground = Resources.Load(TextManager.Get("Popup/popup_yes_pressed"));
		popUpNoBackground = Resources.Load(TextManager.Get("Popup/popup_no"));
		popUpNoPressedBackground = Resources.Load(TextManager.Get("Popup/popup_no_pressed"));
		LoadFlagResource();
	}
	
	/// <summary>
	/// Rebuilds flag lists so that entry i belongs to row i of the current sorted data; each flag
	/// is found by a team's state under Flags/.
	/// </summary>
	private void LoadFlagResource()
	{
		// Lists are created on first use and only cleared afterwards.
		if (matchTeamAFlags == null)
			matchTeamAFlags = new List<Object>();
		if (matchTeamBFlags == null)
			matchTeamBFlags = new List<Object>();
		if (tournamentTeamFlags == null)
			tournamentTeamFlags = new List<Object>();
		
		matchTeamAFlags.Clear();
		matchTeamBFlags.Clear();
		tournamentTeamFlags.Clear();

		foreach(Match match in dataForMatchesTable)
		{
			matchTeamAFlags.Add(Resources.Load("Flags/"+match.teamA.state));
			matchTeamBFlags.Add(Resources.Load("Flags/"+match.teamB.state));
		}

		foreach(TournamentParticipant participant in dataForPointsTable)
		{
			tournamentTeamFlags.Add(Resources.Load("Flags/"+participant.team.state));
		}
	}

	/// <summary>
	/// Public entry that reloads the player's group, positions the dropdown to the left of PlayBtn
	/// and raises the game-over popup once; it does not reload flags itself.
	/// </summary>
	public void RefreshScene()
	{
		currentlyDisplayedGroupName = GameControl.PlayerTeamGroupName();
		dataForPointsTable = GameControl.TournamentParticipantsForGroupName( currentlyDisplayedGroupName );
		// Sorting uses the element types' own ordering, which sets both the standings rank and the
		// match order.
		dataForPointsTable.Sort();
		
		dataForMatchesTable = GameControl.TournamentMatchesForGroupName( currentlyDisplayedGroupName );
		dataForMatchesTable.Sort();
		// Depends on the sorted match list, because the highlighted and auto-scrolled row is found
		// by position.
		RefreshNextMatchId();
		groupNameDropDown.items = GameControl.AllGroupNames();
		groupNameDropDown.selectedItem = currentlyDisplayedGroupName;
		
		float rightMargin = 35.0f * ScreenInfo.WidthFactor;
		// Offset of half the PlayBtn width plus a scaled 35 margin puts the dropdown's right edge
		// left of the button.
		Vector3 dropdownPositionX = new Vector3(GameObject.Find("PlayBtn").transform.localScale.x/2 + rightMargin,0,0);
		Vector2 fromRight = Camera.main.WorldToScreenPoint(GameObject.Find("PlayBtn").transform.position - dropdownPositionX);
		
		float groupDropDownHeight = Screen.height * 0.0621f;
		// Dropdown size comes from Screen.height: 6.21% tall and 1.2 times that wide.
		float groupDropDownWidth = groupDropDownHeight * 1.2f;
		
		dropDownX = fromRight.x - groupDropDownWidth;
		
		
		float topMargin = Screen.height * 0.015f;
		
		groupNameDropDown.Box = new Rect(dropDownX, topMargin, groupDropDownWidth, groupDropDownHeight);
		// The shared gameOverHasBeenShowed flag makes the popup appear at most once per game, even
		// if the scene is refreshed or reloaded.
		if (GameControl.GameOver () && !GameControl.gameOverHasBeenShowed)
		{
			GameControl.gameOverHasBeenShowed = true;
			showGameOverPopup = true;
			// Scene button touches are switched off until YES in the popup turns them back on.
			Camera.main.GetComponent<TableSceneButtons>().touchEnabled = false;
		}
		
	}
	
	/// <summary>
	/// Picks the next match to play and scrolls the matches table so its row is visible, then
	/// updates the play button.
	/// </summary>
	private void RefreshNextMatchId()
	{
		nextMatchId = -1;
		for(int i=0; i<dataForMatchesTable.Count; ++i)
		{
			// A negative teamASetsWon is how an unplayed match is recognised; the loop stops at
			// the first one in sorted order.
			if (dataForMatchesTable[i].teamASetsWon < 0)
			{
				nextMatchId = i;
				break;
			}
		}
		// Bottom edge of the target row; with nextMatchId -1 it is 0 and the table stays at the
		// top.
		float scrollPosition = nextMatchId * matchesTableRowH + matchesTableRowH;
		// Example: row height 60, view height 300, nextMatchId 7 gives 480, which exceeds 300, so
		// scroll becomes 180 and the row's bottom meets the view's bottom.
		if (scrollPosition <= matchesTableH)
		{
			scrollPosition = 0;
		}
		else
		{
			scrollPosition -= matchesTableH;
		}

		matchesTableScrollPosition.y = scrollPosition;

		SetupPlayBtn();
	}

	/// <summary>
	/// PlayBtn shows the play image only when the next match involves the player's team, otherwise
	/// the exit image.
	/// </summary>
	private void SetupPlayBtn()
	{
		Sprite playBtn;
		// The nextMatchId >= 0 test comes first so an empty or finished schedule never indexes the
		// list.
		if (nextMatchId >= 0 && (dataForMatchesTable[nextMatchId].teamA.id == GameControl.playerTeamId || dataForMatchesTable[nextMatchId].teamB.id == GameControl.playerTeamId))
		{
			playBtn = Resources.Load<Sprite>(TextManager.Get("TableScene/grajBtn"));
		}
		else
		{
			playBtn = Resources.Load<Sprite>(TextManager.Get("MatchSummaryScene/exit_summary_btn"));
		}

		GameObject.Find("PlayBtn").GetComponent<SpriteRenderer>().sprite = playBtn;
	}
	
	/// <summary>
	/// Runs every GUI event and rebuilds all styles and labels from cached state; nothing here
	/// changes the data except the scroll offsets returned by the scroll views.
	/// </summary>
	void OnGUI()
	{
		GUIStyle text = new GUIStyle();
		text.alignment = TextAnchor.MiddleCenter;
		text.normal.textColor = new Color(84/255.0f, 105/255.0f, 125/255.0f);
		
		text.font = (Font)francoisOneFont;
		text.fontSize = (int)(25 * ScreenInfo.GuiFontFactor);
		
		//Draw lables for sections name : 
		GUI.Label(new Rect(0,ScreenInfo.GuiHeight * 0.095f, ScreenInfo.GuiWidth * 0.17f, ScreenInfo.GuiHeight * 0.05f), TextManager.Get("DATA"), text);
		GUI.Label(new Rect(ScreenInfo.GuiWidth * 0.185f,ScreenInfo.GuiHeight * 0.095f, ScreenInfo.GuiWidth * 0.320f, ScreenInfo.GuiHeight * 0.05f), TextManager.Get("DRUŻYNA 1"), text);
        GUI.Label(new Rect(ScreenInfo.GuiWidth * 0.52f,ScreenInfo.GuiHeight * 0.095f, ScreenInfo.GuiWidth * 0.160f, ScreenInfo.GuiHeight * 0.05f), TextManager.Get("WYNIK"), text);
        GUI.Label(new Rect(ScreenInfo.GuiWidth * 0.695f,ScreenInfo.GuiHeight * 0.095f, ScreenInfo.GuiWidth * 0.320f, ScreenInfo.GuiHeight * 0.05f), TextManager.Get("DRUŻYNA 2"), text);
		
		GUI.Label(new Rect(0,ScreenInfo.GuiHeight * 0.586f, ScreenInfo.GuiWidth * 0.100f, ScreenInfo.GuiHeight * 0.05f), TextManager.Get("L.P."), text);
        GUI.Label(new Rect(ScreenInfo.GuiWidth * 0.115f,ScreenInfo.GuiHeight * 0.586f, ScreenInfo.GuiWidth * 0.29f, ScreenInfo.GuiHeight * 0.05f), TextManager.Get("DRUŻYNA"), text);
        GUI.Label(new Rect(ScreenInfo.GuiWidth * 0.42f,ScreenInfo.GuiHeight * 0.586f, ScreenInfo.GuiWidth * 0.11f, ScreenInfo.GuiHeight * 0.05f), TextManager.Get("PKT"), text);
		
		string firstColumnTitle = "M";
		string secondColumnTitle = "W (3:2)";
		string thirdColumnTitle = TextManager.Get("P (2:3)");
		// The header titles follow pointsTableSection so they line up with the three columns
		// drawPointsTable picks for the same section.
		if(pointsTableSection == PointsTableSection.Sets)
		{
			firstColumnTitle = TextManager.Get("WYG.");
			secondColumnTitle = TextManager.Get("PRZEG.");
			thirdColumnTitle = "RATIO";
		}
		else if(pointsTableSection == PointsTableSection.SmallPoints)
		{
			firstColumnTitle = TextManager.Get("ZDOB.");
			secondColumnTitle = TextManager.Get("STR.");
			thirdColumnTitle = "RATIO";
		}

		GUI.Label(new Rect(ScreenInfo.GuiWidth * 0.55f, ScreenInfo.GuiHeight * 0.586f, ScreenInfo.GuiWidth * 0.12f, ScreenInfo.GuiHeight * 0.05f), firstColumnTitle, text);
		GUI.Label(new Rect(ScreenInfo.GuiWidth * 0.681f, ScreenInfo.GuiHeight * 0.586f, ScreenInfo.GuiWidth * 0.16f, ScreenInfo.GuiHeight * 0.05f), secondColumnTitle, text);
		GUI.Label(new Rect(ScreenInfo.GuiWidth * 0.84f, ScreenInfo.GuiHeight * 0.586f, ScreenInfo.GuiWidth * 0.16f, ScreenInfo.GuiHeight * 0.05f), thirdColumnTitle, text);
      
		
		//The CurrentGroup text area
		text.normal.textColor = Color.white;
		
		text.fontSize = (int)(30 * ScreenInfo.GuiFontFactor);
		string groupStageText = TextManager.Get("FAZA 1 | GRUPA");
		// The stage label follows the current group stage and keeps the first-stage text for any
		// other stage.
		if (GameControl.CurrentGroupStage() == TournamentStage.SecondGroupStage)
		{
			groupStageText = TextManager.Get("FAZA 2 | GRUPA");
		}
		else if (GameControl.CurrentGroupStage() == TournamentStage.ThirdGroupStage)
		{
			groupStageText = TextManager.Get("FAZA 3 | GRUPA");
		}
		// Label width runs from 14.5% of the width up to the dropdown, so it shrinks when the
		// dropdown moves left.
		float sectionLabelWidth = dropDownX - ScreenInfo.GuiWidth * 0.145f;
		GUI.Label(
			new Rect(ScreenInfo.GuiWidth * 0.145f, ScreenInfo.GuiHeight * 0.02f, sectionLabelWidth, ScreenInfo.GuiHeight * 0.05f),
			groupStageText, 
			text);
		
		
		//if there is no data (for first time or offline) just show title
		if (dataForPointsTable == null || dataForPointsTable.Count == 0)
		{
			// With no standings, the tables, dropdown, popup and loading screen are all skipped
			// and only headings are drawn.
			return;
		}
				
		
		//create scroll container
		GUILayout.BeginArea( pointsTableRect);
			// GUIStyle.none for both scrollbars hides them; scrolling is driven by touch in Update
			// writing into this same offset.
			pointsTableScrollPosition = GUILayout.BeginScrollView(pointsTableScrollPosition, GUIStyle.none, GUIStyle.none);
			    drawPointsTable();
			GUILayout.EndScrollView();
		GUILayout.EndArea();
		
		GUILayout.BeginArea( matchesTableRect);
			matchesTableScrollPosition = GUILayout.BeginScrollView(matchesTableScrollPosition, GUIStyle.none, GUIStyle.none);
			    drawMatchesTable();
			GUILayout.EndScrollView();
		GUILayout.EndArea();		
		
		//add to gui Map selection dropdown
		groupNameDropDown.DoGUI();
		
		if (showGameOverPopup)
		{
			// Dim overlay is drawn first so the modal window sits above it.
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), tex);
			float popUpWidth = ScreenInfo.GuiWidth * 0.9125f;
			// Popup keeps a fixed aspect: e.g. width 730 gives height of about 400, centred in the
			// GUI area.
			float popUpHeight = popUpWidth * 0.54795f;
			gameOverRect = new Rect((ScreenInfo.GuiWidth - popUpWidth)/2, (ScreenInfo.GuiHeight - popUpHeight)/2, popUpWidth, popUpHeight);
			GUIStyle tempStile = new GUIStyle();
			tempStile.normal.background = (Texture2D)popUpBackground;
			// Modal window blocks input to the GUI drawn behind it while its callback draws the
			// buttons and message.
			GUI.ModalWindow(0, gameOverRect , DrawGameOverPopup, string.Empty, tempStile);
		}
		
		LoadingScreen.DisplayGUI();
	  
		
		
	}

	/// <summary>
	/// Draws one row per match in sorted order with date, team A, flag, result, flag and team B,
	/// highlighting the next match in yellow and the player's team in blue.
	/// </summary>
	private void drawMatchesTable()
	{
		
		GUIStyle text = new GUIStyle();
		text.alignment = TextAnchor.MiddleCenter;
		text.wordWrap = true;
		text.normal.textColor = new Color(123/255.0f, 130/255.0f, 138/255.0f);
		text.font = (Font)francoisOneFont;
		text.fontSize = fontSizeForTables;
		
		GUIStyle textPlayerTeam = new GUIStyle(text);
		textPlayerTeam.normal.textColor = new Color(9/255.0f, 113/255.0f, 210/255.0f);

		GUIStyle teamFlagStyle = new GUIStyle();
		teamFlagStyle.alignment = TextAnchor.MiddleCenter;

		GUIStyle renderGray= new GUIStyle();
		renderGray.alignment = TextAnchor.MiddleCenter;
		renderGray.normal.background = (Texture2D)matchCellGreyBackground;
		
		GUIStyle renderGrayNextMatch = new GUIStyle();
		renderGrayNextMatch.alignment = TextAnchor.MiddleCenter;
		renderGrayNextMatch.normal.background = (Texture2D)matchCellYellowBackground;
		
		GUILayout.BeginVertical();
		for (int i=0; i<dataForMatchesTable.Count; i++)
		{
			GUIStyle backStyle = renderGray;
			if (i == nextMatchId)
				backStyle = renderGrayNextMatch;
			
			
			GUILayout.BeginHorizontal(backStyle);
			
			// Date column shows only day and month.
			GUILayout.Label(dataForMatchesTable[i].matchDate.ToString("dd.MM"), text, GUILayout.Height(matchesTableRowH), GUILayout.Width(ScreenInfo.GuiWidth * 0.17700f));
			
			
			
			GUIStyle realTeam = text;
			if (dataForMatchesTable[i].teamA.id == GameControl.playerTeamId )
				realTeam = textPlayerTeam;
			GUILayout.Label(dataForMatchesTable[i].teamA.StateToDisplay(),realTeam, GUILayout.Height(matchesTableRowH), GUILayout.Width(ScreenInfo.GuiWidth*0.2416f));
			
			// One flag style is reused for both flags, so its background must be reassigned before
			// each flag label.
			teamFlagStyle.normal.background = (Texture2D)matchTeamAFlags[i];
			GUILayout.BeginVertical();
				float flagWidth = ScreenInfo.GuiWidth * 0.073f;
				float flagHeight = flagWidth * 0.68085f;
				// Space of half the leftover row height centres the flag vertically, e.g. row 60
				// and flag 40 give 10.
				GUILayout.Space((matchesTableRowH-flagHeight)/2);
				GUILayout.Label(string.Empty, teamFlagStyle, GUILayout.Height(flagHeight), GUILayout.Width(flagWidth));
			GUILayout.EndVertical();
			
			GUILayout.Space(ScreenInfo.GuiWidth * 0.020f);
			
			
			GUILayout.Label(dataForMatchesTable[i].ResultString(), text, GUILayout.Height(matchesTableRowH), GUILayout.Width(ScreenInfo.GuiWidth*0.175f));
			GUILayout.Space(ScreenInfo.GuiWidth * 0.020f);
			
			teamFlagStyle.normal.background = (Texture2D)matchTeamBFlags[i];
			GUILayout.BeginVertical();
				GUILayout.Space((matchesTableRowH-flagHeight)/2);
				GUILayout.Label(string.Empty, teamFlagStyle, GUILayout.Height(flagHeight), GUILayout.Width(flagWidth));
			GUILayout.EndVertical();
			
			realTeam = text;
			if (dataForMatchesTable[i].teamB.id == GameControl.playerTeamId )
				realTeam = textPlayerTeam;
			GUILayout.Label(dataForMatchesTable[i].teamB.StateToDisplay(), realTeam, GUILayout.Height(matchesTableRowH), GUILayout.Width(ScreenInfo.GuiWidth * 0.21875f));
			
			
			GUILayout.EndHorizontal();
		}
		
		GUILayout.EndVertical();
	}


	//creates rows in scrolling container
	private void drawPointsTable()
	{
		GUIStyle text = new GUIStyle();
		text.alignment = TextAnchor.MiddleCenter;
		text.wordWrap = true;
		text.normal.textColor = new Color(124/255.0f, 124/255.0f, 124/255.0f, 1);
		text.font = (Font)francoisOneFont;
		text.fontSize = fontSizeForTables;

		GUIStyle textPlayerTeam = new GUIStyle(text);
		textPlayerTeam.normal.textColor = new Color(9/255.0f, 113/255.0f, 210/255.0f);

		GUIStyle renderGray= new GUIStyle();
		renderGray.alignment = TextAnchor.MiddleCenter;
		renderGray.normal.background = (Texture2D)teamCellGreyBackground;
		
		GUIStyle renderGreen = new GUIStyle();
		renderGreen.alignment = TextAnchor.MiddleCenter;
		renderGreen.normal.background = (Texture2D)teamCellGreenBackground;

		// Uses the matches table's row height so both tables share one row size.
		float rowHeight = matchesTableRowH;
		// These three widths are the column slots for whichever section is shown, not tied to
		// their named meaning.
		float winWidth = 	ScreenInfo.GuiWidth * 0.133f;
		float lossWidth = 	ScreenInfo.GuiWidth *0.1708f;
		float ratioWidth = 	ScreenInfo.GuiWidth * 0.15416f;
		
		
				
		
				
		GUIStyle teamFlagStyle = new GUIStyle();
		teamFlagStyle.alignment = TextAnchor.MiddleCenter;
		
		GUILayout.BeginVertical();
		for (int i=0; i<dataForPointsTable.Count; i++)
		{
			GUIStyle backStyle = renderGray;
			// Top rows are green per stage, 4 in the first group stage, 3 in the second, 2 in the
			// third; for any other stage none are green.
			if ((GameControl.CurrentGroupStage() == TournamentStage.FirstGroupStage && i < 4) ||
				(GameControl.CurrentGroupStage() == TournamentStage.SecondGroupStage && i < 3) ||
				(GameControl.CurrentGroupStage() == TournamentStage.ThirdGroupStage && i < 2))
				backStyle = renderGreen;
			
			GUILayout.BeginHorizontal(backStyle);
			
				GUIStyle realTeam = text;
				if (dataForPointsTable[i].team.id == GameControl.playerTeamId )
					realTeam = textPlayerTeam;
				// Rank is the row index plus one, so it depends on the prior sort of
				// dataForPointsTable.
				GUILayout.Label((i+1).ToString(), realTeam, GUILayout.Height(rowHeight), GUILayout.Width(ScreenInfo.GuiWidth * 0.104f)); //position in a team
				GUILayout.Space(ScreenInfo.GuiWidth * 0.020f);
			
				// Indexed by i, so this fails if the flag list was not rebuilt after the data
				// changed.
				teamFlagStyle.normal.background = (Texture2D)tournamentTeamFlags[i];
				GUILayout.BeginVertical();
					float flagWidth = ScreenInfo.GuiWidth * 0.073f;
					float flagHeight = flagWidth * 0.68085f;
					GUILayout.Space((matchesTableRowH-flagHeight)/2);
					GUILayout.Label(string.Empty, teamFlagStyle, GUILayout.Height(flagHeight), GUILayout.Width(flagWidth));
				GUILayout.EndVertical();
				
			
			
				GUILayout.Label(dataForPointsTable[i].team.StateToDisplay(), realTeam, GUILayout.Height(rowHeight), GUILayout.Width(ScreenInfo.GuiWidth * 0.21458f));
				
				GUILayout.Label(dataForPointsTable[i].points.ToString(), realTeam, GUILayout.Height(rowHeight), GUILayout.Width(ScreenInfo.GuiWidth * 0.1291f));
				
				// If pointsTableSection matches none of the three cases, the row ends after the
				// points column.
				if(pointsTableSection == PointsTableSection.MatchPoints)
				{
					//points for game won by team, lost by team, and ratio
					//showing: matches
					GUILayout.Label((dataForPointsTable[i].matchesWon+dataForPointsTable[i].matchesLost).ToString(), realTeam, //number of games team played
					                GUILayout.Height(rowHeight), GUILayout.Width(winWidth));
					GUILayout.Label(dataForPointsTable[i].MatchesWonString(),realTeam, 
					                GUILayout.Height(rowHeight), GUILayout.Width(lossWidth));
					GUILayout.Label(dataForPointsTable[i].MatchesLostString(),realTeam, 
					                GUILayout.Height(rowHeight), GUILayout.Width(ratioWidth));
				}
				else if (pointsTableSection == PointsTableSection.Sets )
				{
					//points for Sets won by team, lost by team, and ratio
					//showing: sets
					GUILayout.Label( dataForPointsTable[i].setsWon.ToString(), realTeam,  
					                GUILayout.Height(rowHeight), GUILayout.Width(winWidth));
					GUILayout.Label(dataForPointsTable[i].setsLost.ToString(),realTeam,
					                GUILayout.Height(rowHeight), GUILayout.Width(lossWidth));
					GUILayout.Label(dataForPointsTable[i].SetsRatioString(),realTeam,
					                GUILayout.Height(rowHeight), GUILayout.Width(ratioWidth));
				}
				else if (pointsTableSection == PointsTableSection.SmallPoints)
				{
					//points for Small Points won by team, lost by team, and ratio
					//showing: small points
					GUILayout.Label( dataForPointsTable[i].smallPointsScored.ToString(), realTeam,
					                GUILayout.Height(rowHeight), GUILayout.Width(winWidth));
					GUILayout.Label(dataForPointsTable[i].smallPointsLost.ToString(),realTeam,
					                GUILayout.Height(rowHeight), GUILayout.Width(lossWidth));
					GUILayout.Label(dataForPointsTable[i].SmallPointsRatioString(), realTeam,
					                GUILayout.Height(rowHeight), GUILayout.Width(ratioWidth));
				}
			
				
				
			GUILayout.EndHorizontal();
		}
		
		GUILayout.EndVertical();
	}

	/// <summary>
	/// Only the first touch is used and only while no popup is shown.
	/// </summary>
	void Update ()
	{
		if (showGameOverPopup)
			return;

		// Group changes are noticed by comparing the dropdown's selected string with the shown one
		// each frame.
		if (groupNameDropDown.selectedItem != currentlyDisplayedGroupName)
		{
			currentlyDisplayedGroupName = groupNameDropDown.selectedItem;
			groupNameDropDownDidChange();
		}
		if (Input.touchCount > 0)
		{
			Touch myTouch = Input.touches[0];
			Vector2 position = myTouch.position;
			// Flips touch y to the GUI's top-left origin so it can be tested against the table
			// rectangles.
			position.y = ScreenInfo.GuiHeight - position.y;
			if (myTouch.phase == TouchPhase.Moved)
			{
				// Scales the finger's delta by the ratio of frame time to touch time; with equal
				// times the offset moves exactly with the finger.
				float scrollDelta = myTouch.deltaPosition.y * (Time.deltaTime / myTouch.deltaTime);
				// Matches table is tested first, so if a point lay in both rectangles only the
				// matches table would scroll.
				if (matchesTableRect.Contains(position))
				{
					matchesTableScrollPosition.y += scrollDelta;
				}
				else if (pointsTableRect.Contains(position))
				{
					pointsTableScrollPosition.y += scrollDelta;
				}
			} 
		}
	}

	/// <summary>
	/// Reloads both lists for the newly chosen group; flags are rebuilt to keep the index
	/// alignment, the matches table scrolls to the next match and the standings jump to the top.
	/// </summary>
	void groupNameDropDownDidChange ()
	{
		//load full data
		dataForPointsTable = GameControl.TournamentParticipantsForGroupName( currentlyDisplayedGroupName );
		dataForPointsTable.Sort();
		
		dataForMatchesTable = GameControl.TournamentMatchesForGroupName( currentlyDisplayedGroupName );
		dataForMatchesTable.Sort();
		LoadFlagResource();
		RefreshNextMatchId();
		//set scrool possition to the top level
		pointsTableScrollPosition.y = 0;
	}
	
	//called from Unity control button
	public void changeTablePointsTo(PointsTableSection type)
	{
		// Only stores the choice; the headers and columns change on the next OnGUI.
		pointsTableSection = type;
	}
	
	/// <summary>
	/// Public resort of existing standings that also rebuilds flags and the next-match state so
	/// rows and flags stay aligned.
	/// </summary>
	public void SortPointsTable()
	{
		dataForPointsTable.Sort();
		LoadFlagResource();
		RefreshNextMatchId();
	}
	
	//called when teamLost
	private void DrawGameOverPopup (int windowId)
	{
		// Popup layout is relative to the window: a 6% border, buttons sized off the width, e.g.
		// width 730 gives buttons about 295 by 118 at y of about 258 in a height of 400.
		float popupBorder = gameOverRect.height * 0.06f;
		float btnWidth = gameOverRect.width * 0.4041f;
		float btnHeight = btnWidth * 0.401f;
		float buttonY = gameOverRect.height - btnHeight - popupBorder;
		float labelHeight = buttonY - popupBorder;
		
		GUIStyle tempStile = new GUIStyle();
		tempStile.normal.background = (Texture2D)popUpYesBackground;
		tempStile.active.background = (Texture2D)popUpYesPressedBackground;
		if (GUI.Button(
			new Rect(gameOverRect.width * 0.53196f, buttonY,btnWidth,btnHeight),
		    string.Empty,tempStile))
		{
			// YES clicked
			showGameOverPopup = false;
			// YES closes the popup and restores touch, so Update resumes handling input.
			Camera.main.GetComponent<TableSceneButtons>().touchEnabled = true;
		}
		
		tempStile = new GUIStyle();
		tempStile.normal.background = (Texture2D)popUpNoBackground;
		tempStile.active.background = (Texture2D)popUpNoPressedBackground;
		if (GUI.Button(
			   new Rect(gameOverRect.width * 0.06392f, buttonY,btnWidth,btnHeight),
		       string.Empty, tempStile))
		{
			// NO clears the saved tournament before loading the main menu scene.
			GameControl.DeleteSavedTournamentState();
			//No, go to the main Menu
			SceneManager.LoadScene("MainMenuScene");
		}
		
		GUIStyle text = new GUIStyle();
		text.alignment = TextAnchor.MiddleCenter;
		text.normal.textColor = new Color(124/255.0f, 124/255.0f, 124/255.0f, 1);
		
		text.font = (Font)francoisOneFont;
		text.fontSize = (int)(25 * ScreenInfo.GuiFontFactor);
		text.wordWrap = true;
		// Message fills the area between the top border and the buttons, word-wrapped.
		GUI.Label(new Rect(popupBorder, popupBorder, gameOverRect.width - 2 * popupBorder, labelHeight), TextManager.Get("Twoja drużyna odpadła z turnieju. Czy chcesz kontynuować i zobaczyć dalsze wyniki?"), text);
	}
}
