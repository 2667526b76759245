// The match summary scene as the editor would hold it: camera with the summary's touch script, the
// play/exit "Button", the four flags, a canvas with the ball, hall and drink buttons (hidden after
// the match), the stats button, and the stats panel with its StatsManager (hidden until opened).
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
	public static class MatchSummaryScene
	{
		[Scene("MatchSummaryScene")]
		public static void Build()
		{
			Camera cam = Camera2D();
			Persistent.Ensure();
			// MatchSummaryStatic gets an object of its own, apart from the camera and the manager.
			Obj("MatchSummaryStatic").AddComponent<MatchSummaryStatic>();

			// The play/exit sprite button sits at the top right; the touch script gets its
			// renderer and the manager gets its transform to position.
			GameObject button = Button2D("Button", null, 180, 362, 110, 60);
			// Order matters to the manager: the two large flags side by side at y = 170, then two
			// small ones stacked at x = -215 (y = -288 and -336).
			GameObject[] flags = {
				Sprite("FlagA", null, -120, 170), Sprite("FlagB", null, 120, 170),
				Sprite("SetsFlagA", null, -215, -288), Sprite("SetsFlagB", null, -215, -336)
			};

			RectTransform canvas = UIObj("Canvas");
			canvas.gameObject.AddComponent<Canvas>();
			// The canvas is sized to the 480 x 800 design pixels, the same units Camera2D uses.
			canvas.sizeDelta = new Vector2(480, 800);

			MatchSummaryButtons buttons = cam.gameObject.AddComponent<MatchSummaryButtons>();
			MatchSummaryManager manager = Obj("Manager").AddComponent<MatchSummaryManager>();
			buttons.PlayBtn = button.GetComponent<SpriteRenderer>();

			// This one panel is handed to the manager twice, as panelRect and as
			// beforeMatchButtonsPanel.
			RectTransform panel = UIObj("BeforeMatchButtons", canvas);
			Button ball = UIButton("BallBtn", panel, buttons.BallBtnPressed);
			buttons.ballsBtnImage = ball.GetComponent<Image>();
			// The first ball, as the scene holds it; Start changes it only for a ball kept from before the shop.
			buttons.ballsBtnImage.sprite = Resources.Load<Sprite>("MatchSummaryScene/ball1");
			buttons.ballsBtnTitle = UIText("BallTitle", ball.transform);
			buttons.ballsBtnText = UIText("BallCount", ball.transform);
			Button stadium = UIButton("StadiumBtn", panel, buttons.StadiumBtnPressed);
			buttons.stadiumBtnImage = stadium.GetComponent<Image>();
			buttons.stadiumBtnTitle = UIText("StadiumTitle", stadium.transform);
			buttons.stadiumBtnText = UIText("StadiumCount", stadium.transform);
			Button drink = UIButton("DrinkBtn", panel, buttons.DrinkBtnPressed);
			buttons.drinkBtnTitle = UIText("DrinkTitle", drink.transform);
			buttons.freeText = UIText("FreeText", drink.transform);

			RectTransform popup = UIObj("Popup", canvas);
			buttons.popupObj = popup.gameObject;
			buttons.contentPopup = UIText("PopupText", popup);
			// The popup's yes and no buttons get no click listener here, because UIButton skips a
			// null onClick.
			buttons.yesBtnPopup = UIButton("PopupYesBtn", popup, null);
			buttons.yestBtnTextPopup = UIText("Text", buttons.yesBtnPopup.transform);
			buttons.noBtnPopup = UIButton("PopupNoBtn", popup, null);
			buttons.noBtnTextPopup = UIText("Text", buttons.noBtnPopup.transform);
			// The popup starts inactive until it is opened.
			popup.gameObject.SetActive(false);

			manager.objectsToPosition = new[] { button.transform };
			manager.objectsToScale = new Transform[0];
			manager.flags = flags;
			manager.canvasRect = canvas;
			manager.panelRect = panel;
			manager.beforeMatchButtonsPanel = panel.gameObject;
			manager.drinkBtn = drink;
			// The stats button and its text start inactive; pressing the button calls
			// manager.StatsBtnPressed.
			manager.statsBtn = UIButton("StatsBtn", canvas, manager.StatsBtnPressed);
			manager.statsText = UIText("StatsText", canvas);
			manager.statsBtn.gameObject.SetActive(false);
			manager.statsText.gameObject.SetActive(false);
			// The stats overlay is built last, on the same canvas, and comes back already
			// inactive.
			manager.statsPanel = StatsPanel(canvas);
		}

		/// <summary>The stats overlay: a match tab with both teams' totals and an individual tab with twelve player rows.</summary>
		static GameObject StatsPanel(Transform canvas)
		{
			RectTransform panel = UIObj("StatsPanel", canvas);
			// The StatsManager sits on the panel it runs, so statsPanel points at its own object.
			StatsManager stats = panel.gameObject.AddComponent<StatsManager>();
			stats.statsPanel = panel.gameObject;
			UIButton("StatsBackBtn", panel, stats._BackBtnPressed);
			stats.titleBar1 = UIText("TitleBar1", panel);
			stats.titleBar21 = UIText("TitleBar21", panel);
			stats.titleBar22 = UIText("TitleBar22", panel);
			stats.teamStatsBtn = UIButton("TeamStatsBtn", panel, stats.TeamsBtnPressed);
			stats.teamStatsText = UIText("Text", stats.teamStatsBtn.transform);
			stats.individualPlayerTeamStatsBtn = UIButton("IndividualTeamABtn", panel, stats.InvidualPlayerBtnPressed);
			stats.individualPlayerTeamStatsText = UIText("Text", stats.individualPlayerTeamStatsBtn.transform);
			stats.individualOtherTeamStatsBtn = UIButton("IndividualTeamBBtn", panel, stats.InvidualOtherBtnPressed);
			stats.individualOtherTeamStatsText = UIText("Text", stats.individualOtherTeamStatsBtn.transform);

			RectTransform team = UIObj("TeamStatsPanel", panel);
			stats.teamStatsPanel = team.gameObject;
			stats.team1NameText = UIText("Team1Name", team);
			stats.team2NameText = UIText("Team2Name", team);
			stats.team1FlagImg = UIImage("Team1Flag", team);
			stats.team2FlagImg = UIImage("Team2Flag", team);
			stats.attackText = UIText("AttackLabel", team);
			stats.blockText = UIText("BlockLabel", team);
			stats.serveText = UIText("ServeLabel", team);
			stats.errorsText = UIText("ErrorsLabel", team);
			stats.balanceText = UIText("BalanceLabel", team);
			stats.team1AttackPointText = UIText("Team1Attack", team);
			stats.team1BlockPointText = UIText("Team1Block", team);
			stats.team1ServePointText = UIText("Team1Serve", team);
			stats.team1ErrorsPointText = UIText("Team1Errors", team);
			stats.team1TotalPointText = UIText("Team1Total", team);
			stats.team2AttackPointText = UIText("Team2Attack", team);
			stats.team2BlockPointText = UIText("Team2Block", team);
			stats.team2ServePointText = UIText("Team2Serve", team);
			stats.team2ErrorsPointText = UIText("Team2Errors", team);
			stats.team2TotalPointText = UIText("Team2Total", team);

			RectTransform individual = UIObj("IndividualStatsPanel", panel);
			stats.individualStatsPanel = individual.gameObject;
			stats.teamFlagImg = UIImage("TeamFlag", individual);
			stats.teamName = UIText("TeamName", individual);
			stats.playerName = UIText("PlayerHeader", individual);
			stats.pointsName = UIText("PointsHeader", individual);
			stats.attackName = UIText("AttackHeader", individual);
			stats.blockName = UIText("BlockHeader", individual);
			stats.servName = UIText("ServeHeader", individual);
			stats.errorsName = UIText("ErrorsHeader", individual);
			// These are the same twelve rows, named "0" to "11", as the match scene's table, but
			// here no change buttons are added to them.
			stats.playersStats = MatchScene.StatsRows(individual);
			// Index 0 is the all-sets action and indexes 1 to 5 are sets 1 to 5, so each button's
			// index matches its set number.
			UnityEngine.Events.UnityAction[] sets = { stats.AllBtnPressed, stats.Set1BtnPressed, stats.Set2BtnPressed,
				stats.Set3BtnPressed, stats.Set4BtnPressed, stats.Set5BtnPressed };
			stats.setsButton = new Button[sets.Length];
			for (int i = 0; i < sets.Length; i++)
				stats.setsButton[i] = UIButton(i == 0 ? "SetsAllBtn" : "Set" + i + "Btn", individual, sets[i], i == 0 ? null : "SET " + i);
			stats.setsAllText = UIText("Text", stats.setsButton[0].transform);

			// The whole overlay stays inactive until the stats button opens it.
			panel.gameObject.SetActive(false);
			return panel.gameObject;
		}
	}
}
