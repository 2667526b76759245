/*
 * Runs one match scene through a single shared instance. Start picks the stadium material and
 * difficulty, resumes a saved match or starts a new one, and fills the pause and statistics UI.
 * Update copies the timeScale field into Time.timeScale every frame and handles keys and ball
 * respawn. Pausing zeroes timeScale and hides tagged objects into pausedObjects, which the
 * continue paths reactivate. Events supply serve state, hit statistics and end-of-match score
 * data, and MatchFinished turns that data into tournament standings and summary data once per
 * instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TagFrenzy;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Implements EventListener so that Start can register it for the four events handled in OnEvent.
/// </summary>
public class GameManager : MonoBehaviour, EventListener {
	/// <summary>
	/// Difficulty levels stored in the static Difficulty; Start overwrites it from the quick-match
	/// or tournament setting, and the debug buttons can change it during a match.
	/// </summary>
	public const int EASY = 0, NORMAL = 1, HARD = 2;
	public static int Difficulty = EASY;

	/// <summary>
	/// Set by the first Awake; every static member dereferences it, so calling one before that
	/// throws.
	/// </summary>
	protected static GameManager instance;
	
	public Ball ball;
	public Crosshair crosshair;
	public PlayerTeam team;
	public OtherTeam otherTeam;
	
	public TextMesh playerStats, otherStats;
	public Transform modal;
	public TextMesh modalText, modalTitle;
	public TutorialDirector tutorialDirector;

	protected Transform balltr;
	
	/// <summary>
	/// Setting State through the static property resets stateTime to zero; Update adds
	/// Time.deltaTime, which is scaled, so stateTime does not grow while timeScale is 0.
	/// </summary>
	public GameState state;
	protected float stateTime;
	/// <summary>
	/// Desired game speed; Update writes it to Time.timeScale each frame, so change this field
	/// rather than Time.timeScale, which would be overwritten on the next frame.
	/// </summary>
	public float timeScale = 1.0f;
	/// <summary>
	/// Reference speed that slow-motion and reset return to; Start copies the inspector timeScale
	/// into it before anything scales time.
	/// </summary>
	public float baseTimeScale = 1.0f;
	protected float timeScaleBeforeModal;
	/// <summary>
	/// Countdown in scaled seconds; Start sets it to 1, and once it drops below zero Update
	/// reactivates the ball on any frame it is inactive outside the tutorial.
	/// </summary>
	float nextBallIn = 3;
	
	/// <summary>
	/// Guards _Pause and _Unpause so that a repeated call neither clears the list of hidden objects
	/// nor reactivates them twice.
	/// </summary>
	protected bool paused;
		
	protected bool isTutorial;

	protected bool scoreUpdated = true;

	/// <summary>
	/// Score dictionary from MATCH_ENDED or the debug Win/Lose buttons; MatchFinished reads
	/// playerSets, opponentSets, totalPlayerScore, totalOpponentScore, playerSetScore and
	/// opponentSetScore from it, so it must be set before MatchFinished runs.
	/// </summary>
	protected Dictionary<string, object> scoreData;
	
	private bool matchEnded;
	/// <summary>
	/// Makes MatchFinished run once per instance, since it is reached from the finished popup,
	/// ShowGameFinishedModal, the static wrapper, the debug buttons and application resume.
	/// </summary>
	private bool matchFinishedSaved;

	/// <summary>
	/// drawMenuPopup is the pause flag that Paused reports and that stops ShowPauseMenu from
	/// running twice; the other two flags make OnGUI draw their modal windows.
	/// </summary>
	private bool drawMenuPopup = false;
	private bool drawSetFinishedPopup = false;
	private bool drawMatchFinishedPopup = false;
	private Rect menuPopupRect;
	/// <summary>
	/// Shared by every pause path, and each path clears it before filling it, so only the most
	/// recent set of hidden objects is remembered for reactivation.
	/// </summary>
	protected List<GameObject> pausedObjects = new List<GameObject>();

	private string titleStr;
	private string scoreStr;
	private string teamAStr;
	private string teamBStr;

	public Text changeText;
	public GameObject pauseBtn;

	private GUIStyle textStyle;
	private GUIStyle style;
	private GUIStyle debugWindowStyle;
	private GUIStyle styleMatchFinished;

	private Texture2D tex;
	private Texture2D tex03;

	/// <summary>
	/// When true, OnGUI offers the GAME and TUTORIAL buttons; both branches of Start set it false.
	/// </summary>
	private bool startChoice = true;

	public GameObject pausePanelObj;
	public GameObject statsPanelObj;
	public Text titleText;
	public Text title2Text;
	public Text saveAndExitBtnText;
	public Text continueText;
	public Text team1PauseText;
	public Text team2PauseText;
	public Text team1StatsText;
	public Text team2StatsText;
	public Text scoreText;
	public Button team1FlagBtn;
	public Button team2FlagBtn;
	/// <summary>
	/// While true, ShowPauseMenu does nothing; it is set through PauseBlocked and cleared by the
	/// match-finished OK button.
	/// </summary>
	private bool pauseBlocked = false;

	/// <summary>
	/// Channels are given as 0–255 values divided by 255, because Color takes 0–1.
	/// </summary>
	private Color colGray = new Color(127.0f/255, 135.0f/255, 142.0f/255);
	private Color colBlue = new Color(58.0f/255, 71.0f/255, 91.0f/255, 1.0f);
	private Color colWhite = new Color(1.0f,1.0f,1.0f,1.0f);

	public Material[] stadiumMaterials;
	public MeshRenderer stadiumRenderer;

	/// <summary>
	/// Keeps the first instance as the singleton; any later copy destroys its own GameObject.
	/// </summary>
	void Awake () {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Order matters: baseTimeScale is copied before ResetTimeScale uses it, and listeners are
	/// registered and the ball reset before anyone serves.
	/// </summary>
	void Start () {

		int stadiumIndex = GameControl.currentGameType == GameType.QuickMatch ?
			StadiumManager.GetStadiumForQuickMatch() : StadiumManager.GetStadiumForTournamentMatch();
		// No hall chosen (0, or -1 before the first choice and after a reset) is treated as
		// stadium 1. Indices are 1-based here: stadium n uses stadiumMaterials[n - 1].
		if(stadiumIndex <= 0)
		{
			stadiumIndex = 1;
		}

		// Stadium n reads stadiumMaterials[n - 1], so the array needs one entry per stadium index
		// that can be returned; stadium 3, for example, uses element 2.
		stadiumRenderer.material = stadiumMaterials[stadiumIndex - 1];

		BackgroundMusic.PlayMatch();

		if (GameControl.currentGameType == GameType.QuickMatch)
			GameManager.Difficulty = GameControl.quickMatchDifficulty;
		else
			GameManager.Difficulty = GameControl.tournamentDifficulty;

		Application.targetFrameRate = 60;

		balltr = ball.transform;

		nextBallIn = 1f;
		baseTimeScale = timeScale;

		// Scales the modal's x by the width factor and copies it into y, so x and y match:
		// localScale (2, 1, 1) with factor 1.5 becomes (3, 3, 1).
		Vector3 scl = modal.localScale;
		scl.x *= ScreenInfo.WidthFactor;
		scl.y = scl.x;
		modal.localScale = scl;

		Events.AddListener(EventName.SERVE_BALL_IN_AIR, this);
		Events.AddListener(EventName.SERVE_TARGET_SET, this);
		Events.AddListener(EventName.PLAYER_HIT, this);
		Events.AddListener(EventName.MATCH_ENDED, this);

		// In the scene named Match, play starts at once: time is restored, the ball reset, and the
		// serve given to whichever side served last in a saved match, or to the player in a new
		// one.
		if (SceneManager.GetActiveScene().name == "Match") {
			startChoice = false;
			Unpause();
			MatchLogic.Reset();
			ResetTimeScale();
			ball.gameObject.SetActive(true);
			ball.Reset();

			// The saved state is loaded before serving, so playerWasLastWhoServed reflects that
			// state when it picks the server.
			if (GameControl.currentGameType == GameType.QuickMatch && MatchSerializer.IsQuickMatchSaved()) {
				MatchLogic.ResumeMatchStateFromDictionary(MatchSerializer.LoadQuickMatch());
				if (!MatchLogic.playerWasLastWhoServed) {
					otherTeam._Serve();
				} else {
					PlayerTeam.Serve();
				}
			} else if (GameControl.currentGameType == GameType.Tournament && MatchSerializer.IsTournamentMatchSaved()) {
				MatchLogic.ResumeMatchStateFromDictionary(MatchSerializer.LoadTournamentMatch());
				if (!MatchLogic.playerWasLastWhoServed) {
					otherTeam._Serve();
				} else {
					PlayerTeam.Serve();
				}
			} else {
				PlayerTeam.Serve();
			}
		} else {
			startChoice = false;
			Unpause();
		}

		textStyle = new GUIStyle();
		textStyle.alignment = TextAnchor.MiddleCenter;
		textStyle.wordWrap = true;
		textStyle.normal.textColor = Color.white;
		textStyle.font = (Font)Resources.Load("Fonts/FrancoisOne");
		// Font size scales from 30 by GuiFontFactor and the int cast truncates; a factor of 1.5
		// gives 45.
		textStyle.fontSize = (int)(30 * ScreenInfo.GuiFontFactor);

		styleMatchFinished = new GUIStyle();
		styleMatchFinished.alignment = TextAnchor.MiddleCenter;
		styleMatchFinished.normal.textColor = colBlue;
		styleMatchFinished.active.textColor = Color.black;
		styleMatchFinished.font = (Font)Resources.Load("Fonts/FrancoisOne");
		styleMatchFinished.fontSize = (int)(30 * ScreenInfo.GuiFontFactor);

		// One-pixel textures stretched over areas: tex is 50% black and dims the screen behind
		// popups, tex03 is 30% black and backs the pressed OK button.
		tex = new Texture2D(1,1);
		tex.SetPixel(0,0,new Color(0f,0f,0f,0.5f));
		tex.Apply();

		tex03 = new Texture2D(1,1);
		tex03.SetPixel(0,0,new Color(0f,0f,0f,0.3f));
		tex03.Apply();
		styleMatchFinished.active.background = tex03;

		style = new GUIStyle();
		debugWindowStyle = new GUIStyle();

		titleText.text = TextManager.Get("PAUZA");
		title2Text.text = TextManager.Get("STATISTICS AND TEAM MANAGEMENT");
		saveAndExitBtnText.text = TextManager.Get("ZAPISZ I WYJDŹ");
		continueText.text = TextManager.Get("KONTYNUUJ");

		Match matchToBePlayed = GameControl.CurrentPlayerMatchToBePlayed();
		team1StatsText.text = team1PauseText.text = matchToBePlayed.teamA.StateToDisplay().ToUpper();
		team2StatsText.text = team2PauseText.text = matchToBePlayed.teamB.StateToDisplay().ToUpper();
		
		// Flag sprites are loaded from Resources/Flags by each team's state value, so each state
		// needs a sprite of that name.
		team1FlagBtn.image.sprite = Resources.Load<Sprite>("Flags/" + matchToBePlayed.teamA.state);
		team2FlagBtn.image.sprite = Resources.Load<Sprite>("Flags/" + matchToBePlayed.teamB.state);
	}

	/// <summary>
	/// Unity calls OnGUI several times per frame, once per GUI event, so the immediate-mode buttons
	/// and popups are handled here and not in Update.
	/// </summary>
	void OnGUI() {
		float buttonHeight = Screen.height / 14f;
		float div = 5.0f;
		float div2 = 5.0f;
		float panelSpace = ScreenInfo.GuiWidth * 0.15f;

		// Pause runs on every pass while startChoice is true, and the paused guard makes the
		// repeats do nothing. GAME starts play like the Match branch of Start, and TUTORIAL only
		// activates the tutorial director.
		if (startChoice) {
			Pause();
			if (GUI.Button(new Rect(Screen.width * 0.1f, Screen.height/2f - buttonHeight/2, Screen.width * 0.4f, buttonHeight), "GAME")) {
			    
				tutorialDirector.gameObject.SetActive(false);
				startChoice = false;
				Unpause();
				MatchLogic.Reset();
				ResetTimeScale();
				ball.gameObject.SetActive(true);
				ball.Reset();
				PlayerTeam.Serve();
			} else if (GUI.Button(new Rect(Screen.width * 0.5f, Screen.height/2f - buttonHeight/2, Screen.width * 0.4f, buttonHeight), "TUTORIAL")) {
				tutorialDirector.gameObject.SetActive(true);
				startChoice = false;
				Unpause();
			}
		}

		bool drawMenu = false;
		if (drawMenuPopup) {
			if (drawMenu && !statsPanelObj.activeSelf) {
				style.normal.background = (Texture2D)Resources.Load("Popup/pause_bg");
				debugWindowStyle.normal.background = null;
				GUI.Window(1, new Rect(0, 0, ScreenInfo.GuiWidth, buttonHeight*2), DrawDebugBtns, string.Empty, debugWindowStyle);
			}
		}

		// The dim texture is drawn first; while a PELLATRAManager popup is on screen, the modal is
		// skipped on that pass.
		if (drawMatchFinishedPopup || drawSetFinishedPopup) {
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), tex);
			if (PELLATRAManager.PopupOnScreen()) return;

			// The popup is 90.8% of the GUI width, with a height of 0.54587 times that, centred: a
			// GuiWidth of 1000 gives a rect about 908 by 495.7 at x 46.
			float width = ScreenInfo.GuiWidth * .908f;
			float height = width*0.54587f;
			menuPopupRect = new Rect((ScreenInfo.GuiWidth-width)/2, (ScreenInfo.GuiHeight-height)/2, width, height);
			// The set-finished popup wins if both flags are set, and both use window id 0.
			if (drawSetFinishedPopup) {
				style.normal.background = (Texture2D)Resources.Load("Popup/pause_bg2");
				GUI.ModalWindow(0, menuPopupRect, DrawSetFinishedPopup, string.Empty, style);
			} else if (drawMatchFinishedPopup) {
				style.normal.background = (Texture2D)Resources.Load("Popup/pause_bg2");;
				GUI.ModalWindow(0, menuPopupRect, DrawMatchFinishedPopup, string.Empty, style);
			}
		}
	}

	public static void ShowPauseMenuStatic() {
		instance.ShowPauseMenu();
	}

	/// <summary>
	/// Returns early while any popup is up or pause is blocked, so repeated presses do not clear
	/// pausedObjects again. Otherwise it shows the score, pauses the challenge, stops time and
	/// hides the crosshairs.
	/// </summary>
	private void ShowPauseMenu() {

		if (drawMatchFinishedPopup || drawSetFinishedPopup || drawMenuPopup) {
			return;
		}
		if (pauseBlocked) {
			return;
		}

		string score = string.Empty;
		Match match = GameControl.CurrentPlayerMatchToBePlayed();
		// The score is shown in team A to team B order: with the player on 12 and the opponent on
		// 9, it reads "12 - 9" if the player is team A and "9 - 12" otherwise.
		if(match.teamA.id == GameControl.playerTeamId) {
			score = MatchLogic.PlayerScore + " - " + MatchLogic.OpponentScore; 
		} else {
			score = MatchLogic.OpponentScore + " - " + MatchLogic.PlayerScore;
		}
		scoreText.text = score;
		MatchLogic.PauseChallange();

		pauseBtn.SetActive(false);
		pausePanelObj.SetActive(true);

		// Zero reaches Time.timeScale on the next Update.
		timeScale = 0;
		pausedObjects.Clear();
		// Crosshair-tagged objects are hidden and remembered so that continue reactivates exactly
		// these.
		foreach(GameObject go in MultiTag.FindGameObjectsWithTags(Tags.Crosshairs, TagMatch.Or)) {
			go.SetActive(false);
			pausedObjects.Add(go);
		}

		drawMenuPopup = true;
	}

	/// <summary>
	/// Window contents for speed and difficulty buttons. Speeds are relative to baseTimeScale, so a
	/// base of 1.2 with 50% gives 0.6, and every speed button except STOP also closes the menu and
	/// restores the crosshairs.
	/// </summary>
	private void DrawDebugBtns(int windowId)
	{
		float buttonHeight = Screen.height / 14f;
		float div = 5.0f, div2 = 5.0f;

		// Buttons sit in slots one fifth of the screen wide, starting at the second fifth.
		if (GUI.Button(new Rect(Screen.width/div, 0, Screen.width/div, buttonHeight), "25%")) {
			timeScale = 0.25f  * baseTimeScale;
			foreach(GameObject go in pausedObjects) {
				go.SetActive(true);
			}
			drawMenuPopup = false;
		} else if (GUI.Button(new Rect(Screen.width/div*2, 0, Screen.width/div, buttonHeight), "50%")) {
			timeScale = 0.5f * baseTimeScale;
			foreach(GameObject go in pausedObjects) {
				go.SetActive(true);
			}
			drawMenuPopup = false;
		} else if (GUI.Button(new Rect(Screen.width/div*3, 0, Screen.width/div, buttonHeight), "100%")) {
			timeScale = baseTimeScale;
			foreach(GameObject go in pausedObjects) {
				go.SetActive(true);
			}
			drawMenuPopup = false;
		} else if (GUI.Button(new Rect(Screen.width/div*4, 0, Screen.width/div, buttonHeight), "STOP")) {
			Debugger.Log("ZIRO!!!");
			timeScale = 0;
		}


		// The second row starts at x 0 and uses the same fifth-width slots.
		if (GUI.Button(new Rect(0, buttonHeight, Screen.width/div2, buttonHeight), "EASY")) {
			GameManager.Difficulty = EASY;
		} else if (GUI.Button(new Rect(Screen.width/div2, buttonHeight, Screen.width/div2, buttonHeight), "NORMAL")) {
			GameManager.Difficulty = NORMAL;
		} else if (GUI.Button(new Rect(Screen.width/div2*2, buttonHeight, Screen.width/div2, buttonHeight), "HARD")) {
			GameManager.Difficulty = HARD;
		} else if (GUI.Button(new Rect(Screen.width/div2*3, buttonHeight, Screen.width/div2, buttonHeight), "Win")) {
			// Builds a 3–0 result with the keys MatchFinished reads; MatchFinished runs before the
			// summary scene loads because it fills GameControl.matchSummaryData.
			var scoreData = new Dictionary<string, object>();
			scoreData.Add("playerSets", 3);
			scoreData.Add("totalPlayerScore", 75);
			scoreData.Add("opponentSets", 0);
			scoreData.Add("totalOpponentScore", 58);
			var playerSetScore = new List<int>();
			playerSetScore.Add(25);
			playerSetScore.Add(25);
			playerSetScore.Add(25);
			var opponentSetScore = new List<int>();
			opponentSetScore.Add(20);
			opponentSetScore.Add(17);
			opponentSetScore.Add(21);
			scoreData.Add("playerSetScore", playerSetScore);
			scoreData.Add("opponentSetScore", opponentSetScore);
			this.scoreData = scoreData;
			MatchFinished();
			Application.LoadLevel("MatchSummaryScene");
		} else if (GUI.Button(new Rect(Screen.width/div2*4, buttonHeight, Screen.width/div2, buttonHeight), "Lose")) {
			// Mirrors Win with 0–3 sets and the two set-score lists swapped.
			var scoreData = new Dictionary<string, object>();
			scoreData.Add("playerSets", 0);
			scoreData.Add("totalPlayerScore", 58);
			scoreData.Add("opponentSets", 3);
			scoreData.Add("totalOpponentScore", 75);
			var playerSetScore = new List<int>();
			playerSetScore.Add(25);
			playerSetScore.Add(25);
			playerSetScore.Add(25);
			var opponentSetScore = new List<int>();
			opponentSetScore.Add(20);
			opponentSetScore.Add(17);
			opponentSetScore.Add(21);
			scoreData.Add("playerSetScore", opponentSetScore);
			scoreData.Add("opponentSetScore", playerSetScore);
			this.scoreData = scoreData;
			MatchFinished();
			Application.LoadLevel("MatchSummaryScene");
		}
	}

	/// <summary>
	/// Layout in fractions of menuPopupRect: the title fills the top quarter, the score sits in the
	/// 24% starting at 38%, team A is right-aligned to its left, team B is left-aligned from 63%,
	/// and OK fills the bottom 32%. textStyle is shared, so alignment and colour are set again
	/// before each label.
	/// </summary>
	private void DrawMatchFinishedPopup(int windowId) {
		textStyle.alignment = TextAnchor.MiddleCenter;
		textStyle.normal.textColor = colWhite;
		GUI.Label(new Rect(0, 0, menuPopupRect.width, menuPopupRect.height * 0.25f), titleStr, textStyle);
		textStyle.normal.textColor = colGray;
		GUI.Label(new Rect(menuPopupRect.width * 0.38f, menuPopupRect.height * 0.27f, menuPopupRect.width * 0.24f, menuPopupRect.height * 0.4f), scoreStr, textStyle);
		textStyle.alignment = TextAnchor.MiddleRight;
		GUI.Label(new Rect(0, menuPopupRect.height * 0.27f, menuPopupRect.width * 0.37f, menuPopupRect.height * 0.4f), teamAStr, textStyle);
		textStyle.alignment = TextAnchor.MiddleLeft;
		GUI.Label(new Rect(menuPopupRect.width * 0.63f, menuPopupRect.height * 0.27f, menuPopupRect.width * 0.37f, menuPopupRect.height * 0.4f), teamBStr, textStyle);

		float buttonHeight = menuPopupRect.height * 0.32f;
		if (GUI.Button(new Rect(menuPopupRect.width * 0.1f, menuPopupRect.height-buttonHeight, menuPopupRect.width * 0.8f, buttonHeight), "OK", styleMatchFinished)) {
			SoundManager.PlaySound("btnClick");
			// If ShowGameFinishedModal already ran MatchFinished, this call returns at once, so
			// results are recorded once.
			MatchFinished();
			pauseBlocked = false;

			// When an ad is due, the summary scene name goes to AdsManager.SceneToLoad and the
			// popup closes, instead of the scene being loaded here.
			if (MatchLogic.shouldShowAd) {
				AdsManager.SceneToLoad = "MatchSummaryScene";
				string res = AdsManager.ShowAd(true, "defaultVideoAndPictureZone");
				MatchLogic.shouldShowAd = false;
				drawMatchFinishedPopup = false;
			} else {
				Application.LoadLevel("MatchSummaryScene");
			}

			BackgroundMusic.PlayMenu();
		}		
	}

	/// <summary>
	/// OK resumes the match: it restores speed and crosshairs, resets both teams' players, gives
	/// the serve to the side that served last, and sets each team's challengeCount back to 2.
	/// </summary>
	private void DrawSetFinishedPopup(int windowId) {
		textStyle.alignment = TextAnchor.MiddleCenter;
		textStyle.normal.textColor = colWhite;
		GUI.Label(new Rect(0, 0, menuPopupRect.width, menuPopupRect.height * 0.25f), titleStr, textStyle);
		textStyle.normal.textColor = colGray;
		GUI.Label(new Rect(menuPopupRect.width * 0.38f, menuPopupRect.height * 0.27f, menuPopupRect.width * 0.24f, menuPopupRect.height * 0.4f), scoreStr, textStyle);
		textStyle.alignment = TextAnchor.MiddleRight;
		GUI.Label(new Rect(0, menuPopupRect.height * 0.27f, menuPopupRect.width * 0.37f, menuPopupRect.height * 0.4f), teamAStr, textStyle);
		textStyle.alignment = TextAnchor.MiddleLeft;
		GUI.Label(new Rect(menuPopupRect.width * 0.63f, menuPopupRect.height * 0.27f, menuPopupRect.width * 0.37f, menuPopupRect.height * 0.4f), teamBStr, textStyle);

		float buttonHeight = menuPopupRect.height * 0.32f;

		if (GUI.Button(new Rect(menuPopupRect.width * 0.1f, menuPopupRect.height-buttonHeight, menuPopupRect.width * 0.8f, buttonHeight), "OK", styleMatchFinished)) {
			SoundManager.PlaySound("btnClick");
			drawSetFinishedPopup = false;
			timeScale = baseTimeScale;
			foreach (GameObject go in pausedObjects) {
				go.SetActive(true);
			}

			PlayerTeam.ResetPlayers();
			OtherTeam.ResetPlayers();

			if (!MatchLogic.playerWasLastWhoServed) {
				OtherTeam.GetInstance()._Serve();
				// The coroutine runs on this manager, so it stops if this GameObject is disabled
				// or destroyed; it needs at least four opponent players.
				StartCoroutine(OtherTeam.GetInstance().players[3].ServeAfterSetFinished(2));
			} else {
				PlayerTeam.GetInstance()._Serve();
			}

			if (MatchLogic.shouldShowAd) {
				string res = AdsManager.ShowAd(true, "defaultVideoAndPictureZone");
				MatchLogic.shouldShowAd = false;
			}
			PlayerTeam.GetInstance().challengeCount = 2;
			OtherTeam.GetInstance().challengeCount = 2;
		}		
	}


	/// <summary>
	/// Draws a pause window with the same layout as the finished popups. Save stores the match
	/// state as a quick match or a tournament match, by game type, before the main menu loads.
	/// </summary>
	private void DrawMenuPopup(int windowId) {
			textStyle.alignment = TextAnchor.MiddleCenter;
			textStyle.normal.textColor = colWhite;
			GUI.Label(new Rect(0, 0, menuPopupRect.width, menuPopupRect.height * 0.25f), titleStr, textStyle);
			textStyle.normal.textColor = colGray;
			GUI.Label(new Rect(menuPopupRect.width * 0.38f, menuPopupRect.height * 0.27f, menuPopupRect.width * 0.24f, menuPopupRect.height * 0.4f), scoreStr, textStyle);
			textStyle.alignment = TextAnchor.MiddleRight;
			GUI.Label(new Rect(0, menuPopupRect.height * 0.27f, menuPopupRect.width * 0.37f, menuPopupRect.height * 0.4f), teamAStr, textStyle);
			textStyle.alignment = TextAnchor.MiddleLeft;
			GUI.Label(new Rect(menuPopupRect.width * 0.63f, menuPopupRect.height * 0.27f, menuPopupRect.width * 0.37f, menuPopupRect.height * 0.4f), teamBStr, textStyle);
		
			float buttonHeight = menuPopupRect.height * 0.32f;
			if (GUI.Button(new Rect(menuPopupRect.width * 0.5f, menuPopupRect.height-buttonHeight, menuPopupRect.width * 0.5f, buttonHeight), TextManager.Get("KONTYNUUJ"), styleMatchFinished)) {
				SoundManager.PlaySound("btnClick");
				drawMenuPopup = false;
				timeScale = baseTimeScale;
				foreach(GameObject go in pausedObjects) {
					go.SetActive(true);
				}
			} else if (GUI.Button(new Rect(0, menuPopupRect.height-buttonHeight, menuPopupRect.width * 0.5f, buttonHeight), TextManager.Get("ZAPISZ I WYJDŹ"), styleMatchFinished)) {
				SoundManager.PlaySound("btnClick");
				if (GameControl.currentGameType == GameType.QuickMatch)
					MatchSerializer.SaveQuickMatch(MatchLogic.GetMatchStateDictionary());
				else
					MatchSerializer.SaveTournamentMatch(MatchLogic.GetMatchStateDictionary());
				
				Application.LoadLevel("MainMenuScene");
				BackgroundMusic.PlayMenu();
			}
	}

	/// <summary>
	/// Writing Time.timeScale first makes every pause, slow-motion or reset from the previous frame
	/// take effect here.
	/// </summary>
	private void Update()
	{
		// In the tutorial the steps bring the ball in themselves, so it is not spawned below.
		isTutorial = tutorialDirector.gameObject.activeSelf;

		//state stuff
		Time.timeScale = timeScale;
		stateTime += Time.deltaTime;

		// Space or Escape toggles the pause menu, but while the stats panel is open it goes back
		// through TeamManager instead; closing is skipped while a PELLATRAManager popup is on
		// screen.
		if (Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.Escape)) {
			if (!statsPanelObj.activeSelf) {
				if (!drawMenuPopup) {
					ShowPauseMenu();
				} else if (!PELLATRAManager.PopupOnScreen()) {
					ContinueBtnPressed();
					drawMenuPopup = false;
					timeScale = baseTimeScale;
					foreach(GameObject go in pausedObjects) {
						go.SetActive(true);
					}
				}
			} else {
				TeamManager.BackBtnPressed();
			}
		}

		//ball spawning
		nextBallIn -= Time.deltaTime;
		// All three must hold: the countdown has passed, the ball is inactive, and the tutorial is
		// not running.
		if (nextBallIn < 0 && !ball.gameObject.activeSelf && !isTutorial) {
			ball.gameObject.SetActive(true);
			ball.Reset();
		}

		// S swaps players on both teams; P takes the pause-button path, click sound included.
		if (Input.GetKeyUp(KeyCode.S)) {
			PlayerTeam.SwitchPlayers();
			OtherTeam.SwitchPlayers();
		}
		if (Input.GetKeyDown(KeyCode.P)) {
			PauseBtnPressed();
		}
		if (Input.GetKeyUp(KeyCode.M)) {
		}
		if (Input.GetKeyUp(KeyCode.A)) {
			string res = AdsManager.ShowAd(true, "defaultVideoAndPictureZone");
		}
	}

	/// <summary>
	/// Stores the texts the popup draws, then stops time and hides the crosshairs like the pause
	/// menu, without the pause panel; OnGUI shows it until OK.
	/// </summary>
	public static void ShowSetFinishedModal (string score, string title, string teamA, string teamB) {
		instance.titleStr = title;
		instance.teamAStr = teamA;
		instance.teamBStr = teamB;
		instance.scoreStr = score;
		instance.drawSetFinishedPopup = true;
		instance.timeScale = 0;
		instance.pausedObjects.Clear();
		foreach(GameObject go in MultiTag.FindGameObjectsWithTags(Tags.Crosshairs, TagMatch.Or)) {
			go.SetActive(false);
			instance.pausedObjects.Add(go);
		}
	}

	/// <summary>
	/// Records the results before the popup appears, so scoreData must already hold the MATCH_ENDED
	/// dictionary.
	/// </summary>
	public static void ShowGameFinishedModal (string score, string title, string teamA, string teamB) {
		instance.MatchFinished();

		instance.titleStr = title;
		instance.teamAStr = teamA;
		instance.teamBStr = teamB;
		instance.scoreStr = score;
		instance.drawMatchFinishedPopup = true;
		instance.timeScale = 0;
		instance.pausedObjects.Clear();
		foreach(GameObject go in MultiTag.FindGameObjectsWithTags(Tags.Crosshairs, TagMatch.Or)) {
			go.SetActive(false);
			instance.pausedObjects.Add(go);
		}
	}

	/// <summary>
	/// The type of data depends on the event: a Player for SERVE_TARGET_SET, a dictionary with
	/// player and shotQuality for PLAYER_HIT, and the score dictionary for MATCH_ENDED; the casts
	/// throw on anything else.
	/// </summary>
	public void OnEvent(EventName ev, object data) {
		switch (ev) {
		case EventName.SERVE_BALL_IN_AIR:
			ScoreUpdated = false;
			break;
		case EventName.SERVE_TARGET_SET:
			SoundManager.PlaySound("serwis");
			Player p = (Player)data;
			// A serve aimed outside the serving team's own half sets State to NORMAL, which also
			// resets stateTime.
			if (!p.GetTeam().boundsHalf.Contains(ball._GetTarget())) {
				State = GameState.NORMAL;
			}
			break;
		case EventName.PLAYER_HIT:
			var hitData = (Dictionary<string, object>)data;
			Player player = (Player)hitData["player"];
			float shotQuality = (float)hitData["shotQuality"];
			// The opponent panel gets the team's statistics as percentages on four lines and a
			// divider. The player panel gets shot quality and team action quality, where the int
			// cast truncates: an actionQuality of 0.837 shows "T: 83%".
			string stats = player.team.S1.AsPerc()+"/"+player.team.X1.AsPerc()+"/"+player.team.J1.AsPerc();
			stats += "\n"+player.team.S2.AsPerc()+"/"+player.team.X2.AsPerc()+"/"+player.team.J2.AsPerc();
			stats += "\n"+player.team.J3.AsPerc();
			stats += "\n----";
			stats += "\n"+player.team.S00.AsPerc()+"/"+player.team.X.AsPerc()+"/"+player.team.JS.AsPerc();
			
			if(player.IsOpponent) {
				otherStats.text = stats;
			} else {
				playerStats.text = "P: " + shotQuality.AsPerc() + "\nT: " + (int)(player.GetTeam().actionQuality * 100) + "%";
			}
			break;
		case EventName.MATCH_ENDED:
			// Only stored here; MatchFinished runs later, from the finished popup or on
			// application resume.
			scoreData = (Dictionary<string, object>)data;
			matchEnded = true;
			break;
		}
	}

	/// <summary>
	/// Maps the player-versus-opponent dictionary onto teams A and B of the current match, updates
	/// tournament standings, builds MatchSummaryData, deletes the saved match and stops time. The
	/// final flag makes later calls return immediately.
	/// </summary>
	public void MatchFinished() {
		if (matchFinishedSaved) return;

		int playerTotalPoints = 0, opponentTotalPoints = 0;
		Match match = GameControl.CurrentPlayerMatchToBePlayed();
		// The dictionary is from the player's side, so it is swapped when the player is team B:
		// player 3 sets and opponent 1 gives teamASetsWon 1 and teamBSetsWon 3. After this branch,
		// playerTotalPoints holds team A's points and opponentTotalPoints team B's.
		if (match.teamA.id == GameControl.playerTeamId) {
			match.teamASetsWon = (int)scoreData["playerSets"];
			match.teamBSetsWon = (int)scoreData["opponentSets"];
			playerTotalPoints = (int)scoreData["totalPlayerScore"];
			opponentTotalPoints = (int)scoreData["totalOpponentScore"];
		} else {
			match.teamASetsWon = (int)scoreData["opponentSets"];
			match.teamBSetsWon = (int)scoreData["playerSets"];
			playerTotalPoints = (int)scoreData["totalOpponentScore"];
			opponentTotalPoints = (int)scoreData["totalPlayerScore"];
		}
		List<int> playerSetResults = (List<int>)scoreData["playerSetScore"];
		List<int> opponentSetResults = (List<int>)scoreData["opponentSetScore"];

		if (GameControl.currentGameType == GameType.Tournament) {
			TournamentParticipant teamATournamentParticipant = GameControl.TournamentParticipantForTeam(match.teamA);
			TournamentParticipant teamBTournamentParticipant = GameControl.TournamentParticipantForTeam(match.teamB);

			// Equal set counts fall into the else branch and are recorded as a team B win.
			if (match.teamASetsWon > match.teamBSetsWon) {
				teamATournamentParticipant.matchesWon += 1;
				teamBTournamentParticipant.matchesLost += 1;
			} else {
				teamBTournamentParticipant.matchesWon += 1;
				teamATournamentParticipant.matchesLost += 1;
			}

			// Sets and small points are added crosswise: each side's lost total grows by the other
			// side's won total.
			teamATournamentParticipant.setsWon += match.teamASetsWon;
			teamBTournamentParticipant.setsWon += match.teamBSetsWon;
			teamATournamentParticipant.setsLost += match.teamBSetsWon;
			teamBTournamentParticipant.setsLost += match.teamASetsWon;

			teamATournamentParticipant.smallPointsScored += playerTotalPoints;
			teamBTournamentParticipant.smallPointsScored += opponentTotalPoints;
			teamATournamentParticipant.smallPointsLost += opponentTotalPoints;
			teamBTournamentParticipant.smallPointsLost += playerTotalPoints;

			teamATournamentParticipant.AddPointsForResult(match.teamASetsWon, match.teamBSetsWon);
			teamBTournamentParticipant.AddPointsForResult(match.teamBSetsWon, match.teamASetsWon);
			
			// 3–2 results are also counted separately in either direction: team A 2, team B 3 adds
			// matchesLost_2_3 to A and matchesWon_3_2 to B.
			if (match.teamASetsWon == 3 && match.teamBSetsWon == 2) {
				teamATournamentParticipant.matchesWon_3_2 += 1;
				teamBTournamentParticipant.matchesLost_2_3 += 1;
			} else if (match.teamBSetsWon == 3 && match.teamASetsWon == 2) {
				teamATournamentParticipant.matchesLost_2_3 += 1;
				teamBTournamentParticipant.matchesWon_3_2 += 1;
			}

			GameControl.SaveTournamentState();
		}

		var matchSummaryData = new MatchSummaryData();
		matchSummaryData.matchFinished = true;
		matchSummaryData.match = match;
		// Sets played is the sum of sets won, so 3–1 gives 4 and sizes both arrays; both set-score
		// lists need at least that many entries.
		matchSummaryData.numOfSetsPlayed = match.teamASetsWon + match.teamBSetsWon;
		
		matchSummaryData.teamASetsResult = new int[matchSummaryData.numOfSetsPlayed];
		matchSummaryData.teamBSetsResult = new int[matchSummaryData.numOfSetsPlayed];
		for (int i = 0; i < matchSummaryData.teamASetsResult.Length; ++i) {
			// In a quick match, the player's set scores always go to team A; in a tournament, they
			// follow the player's side.
			if (match.teamA.id == GameControl.playerTeamId || GameControl.currentGameType == GameType.QuickMatch) {
				matchSummaryData.teamASetsResult[i] = playerSetResults[i];
				matchSummaryData.teamBSetsResult[i] = opponentSetResults[i];
			} else {
				matchSummaryData.teamASetsResult[i] = opponentSetResults[i];
				matchSummaryData.teamBSetsResult[i] = playerSetResults[i];
			}
		}
		GameControl.matchSummaryData = matchSummaryData;

		// The saved match for the current mode is deleted and that mode's isotonic flag is
		// cleared.
		if (GameControl.currentGameType == GameType.Tournament) {
			StoreAssets.SetIsotonicReadyToUseInTournament(false);
			MatchSerializer.DeleteSavedTournamentMatch();
		} else {
			MatchSerializer.DeleteSavedQuickMatch();
			StoreAssets.SetIsotonicReadyToUseInQuickMatch(false);
		}

		// Stops time and hides the crosshairs, as the popups do.
		timeScale = 0;
		pausedObjects.Clear();
		foreach(GameObject go in MultiTag.FindGameObjectsWithTags(Tags.Crosshairs, TagMatch.Or)) {
			go.SetActive(false);
			pausedObjects.Add(go);
		}

		matchFinishedSaved = true;
	}

	public float _TimeScale {
		get {
			return timeScale;
		}

		set {
			timeScale = value;
		}
	}

	/// <summary>
	/// Static access to timeScale; writes reach Time.timeScale on the next Update.
	/// </summary>
	public static float TimeScale {
		get {
			return instance._TimeScale;
		}
		set {
			instance.timeScale = value;
		}
	}

	/// <summary>
	/// Scales relative to baseTimeScale, so repeated calls do not compound: a base of 1.0 with
	/// scale 0.3 gives 0.3 each time.
	/// </summary>
	public void _ScaleTime(float scale) {
		timeScale = baseTimeScale * scale;
	}
	
	public static void ScaleTime(float scale) {
		instance._ScaleTime(scale);
	}

	public void _ResetTimeScale() {
		timeScale = baseTimeScale;
	}

	public static void ResetTimeScale() {
		instance._ResetTimeScale();
	}

	/// <summary>
	/// Assigning always restarts stateTime at zero, even when the value is unchanged.
	/// </summary>
	public static GameState State {
		get {
			return instance.state;
		}
		set {
			instance.state = value;
			instance.stateTime = 0.0f;
		}
	}

	public static bool ScoreUpdated {
		get {
			return instance.scoreUpdated;
		}
		set {
			instance.scoreUpdated = value;
		}
	}

	/// <summary>
	/// Current speed relative to the base: 0.5 over 1.0 gives 0.5, and paused gives 0. A base of
	/// zero returns 0 instead of dividing.
	/// </summary>
	public static float TimeModifier
	{
		get {
			if (instance.baseTimeScale == 0)
				return 0;
			else
				return (instance.timeScale / instance.baseTimeScale);
		}
	}

	/// <summary>
	/// Hides every active Pauseable-tagged object and records it; inactive ones are left out so
	/// Unpause will not switch them on. timeScale is not touched here.
	/// </summary>
	public void _Pause() {
		if (paused) return;
		paused = true;
		pausedObjects.Clear();
		foreach(GameObject go in MultiTag.FindGameObjectsWithTags(Tags.Pauseable, TagMatch.Or)) {
			if (go.activeSelf) {
				go.SetActive(false);
				pausedObjects.Add(go);
			}
		}
	}

	/// <summary>
	/// Reactivates whatever pausedObjects holds now, which a later menu or popup pause may have
	/// replaced.
	/// </summary>
	public void _Unpause() {
		if (!paused) return;
		paused = false;
		foreach(GameObject go in pausedObjects) {
			go.SetActive(true);
		}
	}

	public static void Pause() {
		instance._Pause();
	}

	public static void Unpause() {
		instance._Unpause();
	}

	/// <summary>
	/// Refreshed in each Update from the tutorial director's activeSelf.
	/// </summary>
	public static bool IsTutorial {
		get {
			return instance.isTutorial;
		}
	}

	public static TutorialDirector TutDirector {
		get {
			return instance.tutorialDirector;
		}
	}

	public static bool MatchEnded {
		get {
			return instance.matchEnded;
		}
	}

	public static bool PauseBlocked {
		get {
			return instance.pauseBlocked;
		}
		set {
			instance.pauseBlocked = value;
		}
	}
	public static void MatchFinishedStatic() {
		instance.MatchFinished();
	}
	
	/// <summary>
	/// Acts only on resume: it reopens the pause menu unless AdsManager is rendering, and if the
	/// match has ended it makes sure the results are recorded.
	/// </summary>
	void OnApplicationPause(bool pause) {
		if (pause) {
			return;
		}

		if (!AdsManager.IsRendering) {
			ShowPauseMenu();
		}

		if (matchEnded) {
			MatchFinished();
		}
	}

	/// <summary>
	/// Reports only the pause-menu flag; the set-finished and match-finished popups also stop time
	/// but do not count here.
	/// </summary>
	public static bool Paused {
		get {
			return instance.drawMenuPopup;
		}
	}

	/// <summary>
	/// Save and exit for the uGUI pause panel; the match state is stored under the current game
	/// type before the main menu loads.
	/// </summary>
	public void SaveAndExitBtnPressed() {
		SoundManager.PlaySound("btnClick");
		// The tutorial's rallies are no match, so they are not saved over the player's saved one.
		if (!isTutorial) {
			if (GameControl.currentGameType == GameType.QuickMatch)
				MatchSerializer.SaveQuickMatch(MatchLogic.GetMatchStateDictionary());
			else
				MatchSerializer.SaveTournamentMatch(MatchLogic.GetMatchStateDictionary());
		}
		
		Application.LoadLevel("MainMenuScene");
		BackgroundMusic.PlayMenu();
	}
	
	/// <summary>
	/// Reverses ShowPauseMenu: it closes the panel, restores the pause button, continues the
	/// challenge and reactivates the hidden crosshairs at base speed.
	/// </summary>
	public void ContinueBtnPressed() {
		drawMenuPopup = false;
		SoundManager.PlaySound("btnClick");
		
		pauseBtn.SetActive(true);
		pausePanelObj.SetActive(false);

		MatchLogic.ContinueChallange();

		timeScale = baseTimeScale;
		foreach(GameObject go in pausedObjects) {
			go.SetActive(true);
		}
	}

	/// <summary>
	/// Opens the stats panel for team A, passing the live team object for whichever side team A is,
	/// and whether it is the player's.
	/// </summary>
	public void Flag1BtnPressed () {
		SoundManager.PlaySound("btnClick");

		Match match = GameControl.CurrentPlayerMatchToBePlayed();
		BaseTeam team = null;
		if(match.teamA.id == GameControl.playerTeamId)
		{
			team = PlayerTeam.GetInstance();
		} else {
			team = OtherTeam.GetInstance();
		}
			
		TeamManager.UpdateStatistics(team, match.teamA, match.teamA.id == GameControl.playerTeamId);
		statsPanelObj.SetActive(true);
	}

	/// <summary>
	/// Same as Flag1BtnPressed, for team B.
	/// </summary>
	public void Flag2BtnPressed () {
		SoundManager.PlaySound("btnClick");

		Match match = GameControl.CurrentPlayerMatchToBePlayed();
		BaseTeam team = null;
		if(match.teamB.id == GameControl.playerTeamId)
		{
			team = PlayerTeam.GetInstance();
		} else {
			team = OtherTeam.GetInstance();
		}
		
		TeamManager.UpdateStatistics(team, match.teamB, match.teamB.id == GameControl.playerTeamId);
		statsPanelObj.SetActive(true);
	}

	public void PauseBtnPressed () {
		SoundManager.PlaySound("btnClick");
		ShowPauseMenu();
	}

	public static void ShowChangeText(string player1, string player2) {
		instance._ShowChangeText(player1, player2);
	}
	
	public static void ShowChangeText() {
		instance._ShowChangeText();
	}
	
	/// <summary>
	/// Splits the text on spaces and shows its first two words on separate lines, so the text needs
	/// at least two words.
	/// </summary>
	void _ShowChangeText() {
		string[] multiples = TextManager.Get("MULTIPLE CHANGE").Split(new char[]{' '});
		changeText.text = multiples[0] + "\n" + multiples[1];
		StartCoroutine(BlinkChangeText());
	}

	void _ShowChangeText(string player1, string player2) {
		changeText.text = TextManager.Get("CHANGE") + "\n" + player1 + "\n" + TextManager.Get("FOR") + "\n" + player2;
		StartCoroutine(BlinkChangeText());
	}
	
	/// <summary>
	/// Toggles every 0.8 scaled seconds, on and off three times, 4.8 s in all; WaitForSeconds uses
	/// scaled time, so the blinking freezes while timeScale is 0.
	/// </summary>
	IEnumerator BlinkChangeText() {
		changeText.enabled = true;
		yield return new WaitForSeconds(0.8f);
		changeText.enabled = false;
		yield return new WaitForSeconds(0.8f);
		changeText.enabled = true;
		yield return new WaitForSeconds(0.8f);
		changeText.enabled = false;
		yield return new WaitForSeconds(0.8f);
		changeText.enabled = true;
		yield return new WaitForSeconds(0.8f);
		changeText.enabled = false;
	}
}
