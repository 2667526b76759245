// The live match as the editor would hold it: the court camera, both teams with six players each,
// the ball with its bounce spot, net, judge, the aiming crosshairs, the pause and statistics panels
// (TeamManager's twelve rows) and the GameManager with every field it reads.
using TagFrenzy;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
	/// <summary>
	/// Builds the court scene in code: cameras, players, ball, crosshairs and UI objects, with
	/// their references wired into GameManager and TeamManager.
	/// </summary>
	public static class MatchScene
	{
		[Scene("Match")]
		public static void Build()
		{
			// The Match scene is the shared court plus a tutorial director.
			GameManager gm = BuildCourt();
			// Prefab makes the object inactive, so the TutorialDirector on it gets no Awake, Start
			// or Update until something activates it.
			GameObject tutorial = Prefab("TutorialDirector");
			gm.tutorialDirector = tutorial.AddComponent<TutorialDirector>();
			// The quad is a child of the inactive director object, so it stays hidden along with
			// it.
			gm.tutorialDirector.quad = Obj("TutorialQuad", tutorial.transform).transform;
		}

		/// <summary>Everything but the tutorial director (the Tutorial scene plays on the same court).</summary>
		public static GameManager BuildCourt()
		{
			// Behind the player's end, looking down on the whole court.
			GameObject camObj = Obj("Main Camera", null, 0, 16, -18);
			// The MainCamera tag makes this camera Camera.main, which AimCommand.Screen uses to
			// turn court points into touch positions.
			camObj.tag = "MainCamera";
			// Seen from (0, 16, -18), behind the player's half (z < 0), and pitched 45 degrees
			// down.
			camObj.transform.rotation = Quaternion.Euler(45, 0, 0);
			camObj.AddComponent<Camera>().fieldOfView = 60;
			Persistent.Ensure();

			MeshRenderer stadium = Obj("Stadium").AddComponent<MeshRenderer>();
			Material[] stadiumMaterials = new Material[10];
			for (int i = 0; i < stadiumMaterials.Length; i++)
				stadiumMaterials[i] = Resources.Load<Material>("Materials/stadium" + (i + 1));
			Obj("Court").AddComponent<MeshRenderer>();
			// The net stands on the centre line z = 0, which divides the player's half from the
			// opponent's, at half the net height.
			GameObject net = Obj("Net", null, 0, Court.NET_HEIGHT / 2, 0);
			// NetShake gets the material returned by the net renderer's material property.
			net.AddComponent<NetShake>().material = net.AddComponent<MeshRenderer>().material;

			// The judge stands beside the court, 1.5 units past the side line at x = HALF_WIDTH +
			// 1.5, level with the net at z = 0.
			GameObject judgeObj = Sprite("Judge", "Judge/idle", Court.HALF_WIDTH + 1.5f, 0, null, 0);
			Judge judge = judgeObj.AddComponent<Judge>();
			judge.idleSprite = Resources.Load<Sprite>("Judge/idle");
			judge.playerScoredSprite = Resources.Load<Sprite>("Judge/player_scored");
			judge.opponentScoredSprite = Resources.Load<Sprite>("Judge/opponent_scored");
			judge.head = Obj("JudgeHead", judgeObj.transform, 0, 1.8f, 0);

			// The ball rests on the ground (its centre one radius up) at z = -9 on the player's
			// half, with its bounce spot directly below it.
			GameObject ballObj = Obj("Ball", null, 0, Ball.RADIUS, -9);
			ballObj.AddComponent<Rigidbody>();
			ballObj.AddComponent<MeshRenderer>().material = GameControl.ballMaterial;
			Ball ball = ballObj.AddComponent<Ball>();
			ball.isOnGround = true;
			ball.bounceSpot = Obj("BounceSpot", null, 0, 0, -9);
			MultiTag.AddTag(ballObj, Tags.Pauseable);

			// side -1 mirrors the base positions into the player's half and +1 keeps them in the
			// opponent's half; see Team.
			PlayerTeam team = Team<PlayerTeam>("PlayerTeam", "You", ball, -1);
			OtherTeam otherTeam = Team<OtherTeam>("OtherTeam", "Opponent", ball, 1);

			// The aiming crosshair lies just above the ground at the ball's start, z = -9, with a
			// 2 x 0.2 x 2 box collider.
			GameObject crosshairObj = Sprite("Crosshair", "Crosshair/crosshair", 0, 0.02f, null, -9);
			crosshairObj.AddComponent<BoxCollider>().size = new Vector3(2, 0.2f, 2);
			Crosshair crosshair = crosshairObj.AddComponent<Crosshair>();
			MultiTag.AddTag(crosshairObj, Tags.Crosshairs);
			// The serve crosshair sits on the opponent's half at z = HALF_HEIGHT / 2, 0.01 above
			// the ground, below the other crosshair's 0.02.
			GameObject serveObj = Sprite("CrosshairServe", "Crosshair/serve", 0, 0.01f, null, Court.HALF_HEIGHT / 2);
			serveObj.AddComponent<CrosshairServe>();
			MultiTag.AddTag(serveObj, Tags.Crosshairs);

			GameObject defenseObj = Obj("DefenseCrosshairs");
			CrosshairsDefense defense = defenseObj.AddComponent<CrosshairsDefense>();
			defense.ball = ball;
			defense.playerTeam = team;
			defense.otherTeam = otherTeam;
			// Marker i is tied to the player team's player i, and each marker starts inactive;
			// AimCommand only drags markers that are active in the hierarchy.
			defense.crosshairs = new CrosshairDefense[6];
			for (int i = 0; i < 6; i++)
			{
				GameObject marker = Sprite("Defense" + i, "Crosshair/defense", 0, 0.02f, defenseObj.transform, 0);
				defense.crosshairs[i] = marker.AddComponent<CrosshairDefense>();
				defense.crosshairs[i].targetPlayer = team.players[i];
				marker.SetActive(false);
			}
			MultiTag.AddTag(defenseObj, Tags.Crosshairs);

			// The scoreboard stands 6 units up, 2 beyond the opponent's end (z = HALF_HEIGHT + 2),
			// where the camera faces it; MatchScoreboard rewrites its text each Update.
			TextMesh scoreboard = TextMesh("Scoreboard", null, 0, 6, Court.HALF_HEIGHT + 2);
			scoreboard.gameObject.AddComponent<MatchScoreboard>();

			GameManager gm = Obj("GameManager").AddComponent<GameManager>();
			gm.ball = ball;
			gm.crosshair = crosshair;
			gm.team = team;
			gm.otherTeam = otherTeam;
			gm.stadiumMaterials = stadiumMaterials;
			gm.stadiumRenderer = stadium;
			// Debug read-outs of the last hit, kept off screen.
			gm.playerStats = Prefab("PlayerStatsText").AddComponent<TextMesh>();
			gm.otherStats = Prefab("OtherStatsText").AddComponent<TextMesh>();
			// The modal is an inactive template, so its title and text children stay hidden until
			// it is activated.
			gm.modal = Prefab("Modal").transform;
			gm.modalTitle = TextMesh("ModalTitle", gm.modal);
			gm.modalText = TextMesh("ModalText", gm.modal);
			// Panels needs gm already made, because it wires the canvas buttons to GameManager's
			// methods.
			Panels(gm);
			return gm;
		}

		/// <summary>A team object with its six players (each with its Spine stand-in and name label) at the base positions.</summary>
		static T Team<T>(string name, string playerPrefix, Ball ball, float side) where T : BaseTeam
		{
			GameObject teamObj = Obj(name);
			T team = teamObj.AddComponent<T>();
			team.ball = ball;
			team.players = new Player[6];
			// One (x, z) pair per player: the first three are 2.2 to 3.1 from the net, the last
			// three 6.1 to 6.4. Both coordinates are scaled by side, so player 0 of the player
			// team ends up at (-2.3, 0.1, -3.1) and the opponent's player 0 at (2.3, 0.1, 3.1).
			float[,] basePos = { { 2.3f, 3.1f }, { 0, 2.2f }, { -2.3f, 3.1f }, { -2.16f, 6.1f }, { 0, 6.4f }, { 2.16f, 6.1f } };
			for (int i = 0; i < 6; i++)
			{
				GameObject p = Obj(playerPrefix + i, teamObj.transform, side * basePos[i, 0], 0.1f, side * basePos[i, 1]);
				Player player = p.AddComponent<Player>();
				// ID equals the player's index in team.players, the same index the defence markers
				// use.
				player.ID = i;
				player.skeleton = p.AddComponent<SkeletonAnimation>();
				GameObject label = Obj(playerPrefix + i + "Name", p.transform, 0, 2.2f, 0);
				label.AddComponent<TextMesh>();
				player.playerNameObj = label.AddComponent<PlayerName>();
				team.players[i] = player;
			}
			MultiTag.AddTag(teamObj, Tags.Pauseable);
			return team;
		}

		/// <summary>The twelve rows of a statistics table, named "0".."11", each a PlayerStats with its texts.</summary>
		public static GameObject[] StatsRows(Transform parent)
		{
			// The rows are named "0" to "11" by their index; MatchSummaryScene reuses these rows
			// for its individual stats tab.
			GameObject[] rows = new GameObject[12];
			for (int i = 0; i < rows.Length; i++)
			{
				RectTransform row = UIObj(i.ToString(), parent);
				row.gameObject.AddComponent<Image>();
				PlayerStats ps = row.gameObject.AddComponent<PlayerStats>();
				ps.nameText = UIText("Name", row);
				ps.pointsText = UIText("Points", row);
				ps.attackText = UIText("Attack", row);
				ps.blockText = UIText("Block", row);
				ps.serveText = UIText("Serve", row);
				ps.errorsText = UIText("Errors", row);
				rows[i] = row.gameObject;
			}
			return rows;
		}

		/// <summary>The canvas: change text, pause button, pause panel and the statistics panel run by TeamManager.</summary>
		static void Panels(GameManager gm)
		{
			RectTransform canvas = UIObj("Canvas");
			canvas.gameObject.AddComponent<Canvas>();
			gm.changeText = UIText("ChangeText", canvas);
			// The change text starts disabled and the pause panel starts inactive, so neither
			// shows when the match begins.
			gm.changeText.enabled = false;
			gm.pauseBtn = UIButton("PauseBtn", canvas, gm.PauseBtnPressed).gameObject;

			RectTransform pause = UIObj("PausePanel", canvas);
			gm.pausePanelObj = pause.gameObject;
			gm.titleText = UIText("PauseTitle", pause);
			gm.scoreText = UIText("PauseScore", pause);
			gm.team1PauseText = UIText("Team1PauseText", pause);
			gm.team2PauseText = UIText("Team2PauseText", pause);
			gm.team1FlagBtn = UIButton("Team1FlagBtn", pause, gm.Flag1BtnPressed);
			gm.team2FlagBtn = UIButton("Team2FlagBtn", pause, gm.Flag2BtnPressed);
			gm.saveAndExitBtnText = UIText("SaveAndExitText", UIButton("SaveAndExitBtn", pause, gm.SaveAndExitBtnPressed).transform);
			gm.continueText = UIText("ContinueText", UIButton("ContinueBtn", pause, gm.ContinueBtnPressed).transform);
			pause.gameObject.SetActive(false);

			RectTransform stats = UIObj("StatsPanel", canvas);
			gm.statsPanelObj = stats.gameObject;
			gm.title2Text = UIText("StatsTitle", stats);
			gm.team1StatsText = UIText("Team1StatsText", stats);
			gm.team2StatsText = UIText("Team2StatsText", stats);

			TeamManager tm = Obj("TeamManager").AddComponent<TeamManager>();
			tm.statsPanelObj = stats.gameObject;
			// This back button calls a static TeamManager method rather than one on tm.
			UIButton("StatsBackBtn", stats, TeamManager.BackBtnPressed);
			tm.teamFlagImg = UIImage("TeamFlag", stats);
			tm.teamName = UIText("TeamName", stats);
			tm.changesLeft = UIText("ChangesLeft", stats);
			tm.instructionBtn = UIButton("InfoBtn", stats, tm.InfoBtnPressed);
			RectTransform header = UIObj("Header", stats);
			tm.playerName = UIText("PlayerHeader", header);
			tm.pointsName = UIText("PointsHeader", header);
			tm.attackName = UIText("AttackHeader", header);
			tm.blockName = UIText("BlockHeader", header);
			tm.servName = UIText("ServeHeader", header);
			tm.errorsName = UIText("ErrorsHeader", header);
			// Slot 0 holds the all-sets button and slots 1 to 5 hold the set buttons: for i = 3,
			// setActions[2] is Set3BtnPressed, on a button named "Set3Btn" labelled "SET 3".
			tm.setsButton = new Button[6];
			tm.setsButton[0] = UIButton("AllSetsBtn", stats, tm.AllBtnPressed);
			tm.setsAllText = UIText("AllSetsText", tm.setsButton[0].transform);
			UnityEngine.Events.UnityAction[] setActions = { tm.Set1BtnPressed, tm.Set2BtnPressed, tm.Set3BtnPressed, tm.Set4BtnPressed, tm.Set5BtnPressed };
			for (int i = 1; i <= 5; i++)
				tm.setsButton[i] = UIButton("Set" + i + "Btn", stats, setActions[i - 1], "SET " + i);

			// The rows must exist before the loop, because each change button is made as a child
			// of its row.
			tm.playersStats = StatsRows(stats);
			for (int i = 0; i < 12; i++)
			{
				// TeamManager reads the row index from the change button's parent's name.
				Button change = UIButton("ChangeBtn" + i, tm.playersStats[i].transform, null);
				// change is declared inside the loop body, so each lambda holds its own button,
				// and the event it passes names that button as selectedObject.
				change.onClick.AddListener(() => tm.ChangeBtnPressed(new BaseEventData { selectedObject = change.gameObject }));
				tm.playersStats[i].GetComponent<PlayerStats>().changeBtn = change;
			}

			RectTransform info = UIObj("InfoPanel", stats);
			tm.infoPanelObj = info.gameObject;
			tm.msgText = UIText("InfoMessage", info);
			tm.continueBtnText = UIText("InfoContinueText", UIButton("InfoContinueBtn", info, tm.ContinueBtnPressed).transform);
			// The info and instruction panels are children of the stats panel, so they start
			// hidden, and they stay hidden while it is inactive even once they are activated.
			info.gameObject.SetActive(false);
			RectTransform instruction = UIObj("InstructionPanel", stats);
			tm.instructionPanelObj = instruction.gameObject;
			tm.infoText = UIText("InstructionText", instruction);
			tm.tapToContinueText = UIText("TapToContinueText", instruction);
			UIButton("CloseInstructionBtn", instruction, tm.CloseInstructionBtnPressed);
			instruction.gameObject.SetActive(false);
			stats.gameObject.SetActive(false);
		}
	}
}
