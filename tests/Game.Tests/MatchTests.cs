/*
 * Plays volleyball matches in the loaded Match scene and checks the scoring, the sets, saving and
 * resuming, substitutions, stats and the ball and player play. Most tests start a seeded quick
 * match between the first two loaded teams, with the player's team first. They then move the score
 * straight to a chosen point with Resume and Points, or drive the game with Run commands and
 * frames. HitRecorder listens to PLAYER_HIT events while a piece of play runs, so a test can check
 * who touched the ball and whether that touch was a block.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public class MatchTests : TestKit
	{
		/// <summary>Each hit, with the watched player's state at that moment.</summary>
		class HitRecorder : EventListener
		{
			public Player watched;
			public readonly List<Dictionary<string, object>> hits = new List<Dictionary<string, object>>();
			/// <summary>
			/// Kept index-aligned with hits: entry i of each list belongs to the same hit, so a
			/// test can look up the watched player's state at any touch.
			/// </summary>
			public readonly List<PlayerState> watchedStates = new List<PlayerState>();
			public void OnEvent(EventName ev, object data)
			{
				// The event data is a dictionary; the tests read its "player" and "isBlocked"
				// entries.
				hits.Add((Dictionary<string, object>)data);
				watchedStates.Add(watched.State);
			}
		}

		/// <summary>The hits made while play runs.</summary>
		static HitRecorder RecordHits(Player watched, System.Action play)
		{
			HitRecorder recorder = new HitRecorder { watched = watched };
			Events.AddListener(EventName.PLAYER_HIT, recorder);
			play();
			Events.RemoveListener(EventName.PLAYER_HIT, recorder);
			return recorder;
		}

		/// <summary>
		/// Both look up the current instance on every use, so they follow whichever match is loaded
		/// at that moment.
		/// </summary>
		static PlayerTeam Team { get { return PlayerTeam.GetInstance(); } }
		static OtherTeam Opponent { get { return OtherTeam.GetInstance(); } }

		/// <summary>A short quick match (sets to 10, tie-break to 7) of the first two teams, the player's team first.</summary>
		void StartQuickMatch()
		{
			// The fixed seed makes the match's random choices repeat from run to run.
			Random.InitState(5);
			TeamsDataXMLLoader loader = new TeamsDataXMLLoader();
			loader.LoadTeamsDataFromXML();
			GameControl.currentGameType = GameType.QuickMatch;
			GameControl.CreateQuickMatch(new Match { teamA = loader.teamsList[0], teamB = loader.teamsList[1] });
			GameControl.playerTeamId = loader.teamsList[0].id;
			StartMatchScene();
		}

		void StartMatchScene()
		{
			// These lengths are set before Load, so the match that the scene builds plays sets to
			// 10 and a tie-break to 7.
			GameControl.setLength = 10;
			GameControl.tieBreakLength = 7;
			GameControl.ChangeBallMaterialTo(1);
			StadiumManager.SetRandomStadiumForQuickMatch();
			StadiumManager.SetRandomStadiumForTournamentMatch();
			Load("Match");
		}

		static void Resume(int playerSets, int opponentSets, int playerScore, int opponentScore, bool playerServes = true)
		{
			Dictionary<string, object> d = MatchLogic.GetEmptyMatchStateDictionary();
			d["playerSets"] = playerSets;
			d["opponentSets"] = opponentSets;
			// Finished sets are listed player-won first, at 10-6, then opponent-won, at 6-10. For
			// example, Resume(2, 1, 0, 4) gives player [10, 10, 6] and opponent [6, 6, 10], with
			// the current set at 0-4.
			d["playerSetScore"] = Enumerable.Repeat(10, playerSets).Concat(Enumerable.Repeat(6, opponentSets)).ToList();
			d["opponentSetScore"] = Enumerable.Repeat(6, playerSets).Concat(Enumerable.Repeat(10, opponentSets)).ToList();
			d["playerScore"] = playerScore;
			d["opponentScore"] = opponentScore;
			d["playerWasLastWhoServed"] = playerServes;
			MatchLogic.ResumeMatchStateFromDictionary(d);
		}

		static void Points(BaseTeam team, int n)
		{
			// Every point is credited to the team's first player as an attack.
			for (int i = 0; i < n; i++) MatchLogic.PointScored(team, team.players[0], LastScore.ATTACK);
		}

		/// <summary>
		/// The text of each element drawn in the last GUI pass.
		/// </summary>
		static List<string> GuiLabels() { return GUI.LastPass.Select(e => e.text).ToList(); }

		[Fact]
		public void SetEndsAtSetLengthWithTwoPointLeadOnly()
		{
			StartQuickMatch();
			for (int i = 0; i < 10; i++) { Points(Team, 1); Points(Opponent, 1); }
			// At 11-10 after a 10-10 tie, the lead is one point, so the set goes on.
			Points(Team, 1);
			Assert.Equal(1, MatchLogic.CurrentSet());
			Assert.Equal(11, MatchLogic.PlayerScore);
			// At 12-10 the two-point lead ends set 1: the score is cleared and set 2 begins, and
			// one frame later the GUI shows the set's result.
			Points(Team, 1);

			Assert.True(MatchLogic.setFinished);
			Assert.Equal(2, MatchLogic.CurrentSet());
			Assert.Equal(0, MatchLogic.PlayerScore);
			shell.Frames(1);
			Assert.Contains("SET 1", GuiLabels());
			Assert.Contains("12 - 10", GuiLabels());
		}

		[Fact]
		public void FifthSetEndsAtTieBreakLength()
		{
			StartQuickMatch();
			Resume(2, 2, 5, 6);
			// Resume puts the fifth set at 5-6. This point makes it 6-6, and the opponent's two
			// points make it 6-8, which reaches 7 with a two-point lead and ends the match 2-3.
			Points(Team, 1);
			Assert.False(GameManager.MatchEnded);
			Points(Opponent, 2);

			Assert.True(GameManager.MatchEnded);
			Assert.Equal(5, GameControl.matchSummaryData.numOfSetsPlayed);
			Assert.Equal(new[] { 10, 10, 6, 6, 6 }, GameControl.matchSummaryData.teamASetsResult);
			Assert.Equal(8, GameControl.matchSummaryData.teamBSetsResult[4]);
			shell.Frames(1);
			Assert.Contains("DEFEAT", GuiLabels());
		}

		[Fact]
		public void WonMatchBooksThreeToOneInBothTournamentParticipants()
		{
			GameControl.currentGameType = GameType.Tournament;
			GameControl.playerTeamId = 1;
			GameControl.CreateNewRandomTournament(false);
			Match match = GameControl.CurrentPlayerMatchToBePlayed();
			StartMatchScene();
			Resume(2, 1, 0, 4);
			// Ten points take the fourth set from 0-4 to 10-4, so the player wins 3-1. The small
			// points are 10+10+6+10 = 36 scored and 6+6+10+4 = 26 lost, as the participants'
			// numbers below show.
			Points(Team, 10);

			Assert.True(GameManager.MatchEnded);
			Assert.Equal(3, match.teamA.id == 1 ? match.teamASetsWon : match.teamBSetsWon);
			// The player's team, id 1, may be either side of the drawn match, so each look-up
			// picks the side by that id.
			TournamentParticipant player = GameControl.TournamentParticipantForTeam(match.teamA.id == 1 ? match.teamA : match.teamB);
			TournamentParticipant other = GameControl.TournamentParticipantForTeam(match.teamA.id == 1 ? match.teamB : match.teamA);
			Assert.Equal(new[] { 3, 3, 1, 36, 26 }, new[] { player.points, player.setsWon, player.setsLost, player.smallPointsScored, player.smallPointsLost });
			Assert.Equal(new[] { 0, 1, 3, 26, 36 }, new[] { other.points, other.setsWon, other.setsLost, other.smallPointsScored, other.smallPointsLost });
		}

		[Fact]
		public void SavedMatchResumesWithScoreSetAndServer()
		{
			StartQuickMatch();
			Resume(1, 0, 4, 6, false);
			Run("click PauseBtn");
			// Saving and leaving goes back to the menu, and reloading Match has to restore set 2
			// at 4-6 with the opponent to serve, because Resume was given playerServes = false.
			Assert.Equal("clicked SaveAndExitBtn -> scene MainMenuScene", Run("click SaveAndExitBtn"));
			Assert.True(MatchSerializer.IsQuickMatchSaved());

			Load("Match");
			Assert.Equal(new[] { 2, 4, 6 }, new[] { MatchLogic.CurrentSet(), MatchLogic.PlayerScore, MatchLogic.OpponentScore });
			Assert.False(MatchLogic.playerWasLastWhoServed);
			Assert.Equal(GameState.SERVE_OPPONENT, GameManager.State);
			Assert.Equal(new List<int> { 10 }, MatchLogic.GetMatchStateDictionary()["playerSetScore"]);
		}

		[Fact]
		public void SubstitutionComesOnAtTheNextDeadBallAndCountsAgainstSix()
		{
			StartQuickMatch();
			Player onCourt = Team.players[0];
			string starter = onCourt.playerName;
			// Opens the pause menu and the team panel, pairs the court player at button 0 with the
			// bench player at button 6, and goes back to play; the swap stays queued while the
			// ball is live.
			foreach (string button in new[] { "PauseBtn", "Team1FlagBtn", "ChangeBtn0", "ChangeBtn6", "StatsBackBtn", "ContinueBtn" })
				Assert.StartsWith("clicked", Run("click " + button));
			Assert.Equal(starter, onCourt.playerName);

			// Serves out of bounds so that the ball dies within the wait, which is when the queued
			// swap comes on.
			Run("aim 0 12");
			Run("wait 4");
			Assert.Equal(Team.playersAll[6].PlayerName, onCourt.playerName);
			// The court Player object stays the same and takes over the bench player's name and
			// Stats, so references held to it see the new player.
			Assert.Same(Team.playersAll[6].Stats, onCourt.Stats);
			// changesInPlayers counts the changes left, so one change brings it from 6 to 5.
			Assert.Equal(5, Team.changesInPlayers);
			Assert.Contains(Team.playersAll[6].PlayerName, GameObject.Find("ChangeText").GetComponent<UnityEngine.UI.Text>().text);
		}

		[Fact]
		public void SwapsWaitingForTheDeadBallUseUpTheSetsLastChanges()
		{
			StartQuickMatch();
			// With one change left, the queued 0-6 swap uses it up, so ChangeBtn1 is refused with
			// the message and only one swap waits.
			Team.changesInPlayers = 1;
			foreach (string button in new[] { "PauseBtn", "Team1FlagBtn", "ChangeBtn0", "ChangeBtn6", "ChangeBtn1" })
				Run("click " + button);
			Assert.Equal(TextManager.Get("You've used all 6 changes in this set"), Find<UnityEngine.UI.Text>("InfoMessage")?.text);
			Assert.Equal(1, Team.playersWaitingForChanges.Count);
		}

		[Fact]
		public void TargetPutOffDuringABlockIsTakenUpBesideATeammate()
		{
			StartQuickMatch();
			Player p = Team.players[2];
			// A teammate stands 0.4 to the side of p before p's delayed target is taken up.
			Place(Team.players[3], p.transform.position + new Vector3(0.4f, 0, 0));
			p.SetTargetPoint(p.transform.position + new Vector3(0, 0, -3));
			Vector3 target = p.transform.position + new Vector3(2, 0, -2);
			// The coroutine is stepped by hand: the first MoveNext runs it to its first yield, one
			// frame passes, and the second resumes it. Only x and z are compared.
			System.Collections.IEnumerator delayed = p.SetTargetPointWithDelay(target, 0.1f);
			delayed.MoveNext();
			shell.Frames(1);
			delayed.MoveNext();
			Assert.Equal(new[] { target.x, target.z }, new[] { p.targetPoint.x, p.targetPoint.z });
		}

		[Fact]
		public void StatsBookAFinishedSetsActionsToItAndRefuseDecrementsAtZero()
		{
			// No scene is loaded here. Resume makes set 2 current, but setFinished books the
			// actions to set 1, and the block win of -1 on a zero count is refused.
			Resume(1, 0, 0, 0);
			MatchLogic.setFinished = true;
			Stats stats = new Stats();
			stats.addAttackWin(1);
			stats.addBlockWin(-1);

			Assert.Equal(new[] { 1, 0 }, new[] { stats.getAttackWin(1), stats.getAttackWin(2) });
			Assert.Equal(0, stats.getBlockWin(1));
			Assert.Equal(LastScore.ATTACK, stats.LastScore);
		}

		[Fact]
		public void ServeThePlayerNeverTouchesIsTheServersPoint()
		{
			StartQuickMatch();
			// The serve is aimed at (1, 0, -5) on the player's side, and no player is set to touch
			// it.
			Ball.ModifyParams(true, Player.NULL, 0.8f, new Vector3(1, 0, -5));
			OtherTeam.Serve();
			Run("wait 5");

			Assert.Equal(new[] { 0, 1 }, new[] { MatchLogic.PlayerScore, MatchLogic.OpponentScore });
			Assert.Equal(1, Opponent.playersAll.Sum(p => p.Stats.getServeWin(1)));
		}

		[Fact]
		public void ServeOutOfBoundsIsTheOtherTeamsPoint()
		{
			StartQuickMatch();
			// The player's serve is aimed at z = 12, out of the court, so the point goes to the
			// opponent and is booked as an opponent error on the fourth of the player's players.
			Assert.StartsWith("served from", Run("aim 0 12"));
			Run("wait 4");

			Assert.Equal(new[] { 0, 1 }, new[] { MatchLogic.PlayerScore, MatchLogic.OpponentScore });
			Assert.Equal(1, Team.playersAll[3].Stats.getOpponentError(1));
		}

		/// <summary>The player's setter sets the ball up at the net over x = 0 (the way the tutorial scripts a touch); returns the player who will attack it.</summary>
		static Player SetUpAttack()
		{
			Player setter = Team.players[1];
			Team.ball.Reset();
			// The player's y is used as the world z coordinate, as in the other tests here. The
			// ball starts 2.3 high over x = 0, and ballHits = 1 makes the next touch the team's
			// second.
			Team.ball.transform.position = new Vector3(0, 2.3f, setter.y);
			Team.ballHits = 1;
			Ball.ModifyParams(true, Player.NULL, 0.8f, new Vector3(0, 0, -0.6f));
			Ball.PlayerReadyToPlay(setter);
			Ball.Play(false);
			// After Play, the crosshair's target is the player who will attack the set ball.
			return Crosshair.GetInstance().targetPlayer;
		}

		static void Place(Player p, Vector3 pos)
		{
			// Base position, position and target all get the same point, so the player does not
			// walk back to an old spot.
			p.BasePos = pos;
			p.transform.position = pos;
			p.SetTargetPoint(pos);
		}

		[Fact]
		public void AimedAttackLandingInTheOpponentsCourtScoresForThePlayer()
		{
			StartQuickMatch();
			Player attacker = SetUpAttack();
			Assert.StartsWith("aimed " + attacker.playerName, Run("aim 3.5 7"));
			// Nobody of the opponent's can get there.
			for (int i = 0; i < 6; i++) Place(Opponent.players[i], new Vector3(-4.2f, 0.1f, 1 + i * 1.4f));
			Run("wait 3");

			Assert.Equal(new[] { 1, 0 }, new[] { MatchLogic.PlayerScore, MatchLogic.OpponentScore });
			Assert.Equal(1, attacker.Stats.getAttackWin(1));
			Assert.True(OtherTeam.ContainsPoint(Team.ball.bounceSpot.transform.position));
		}

		[Fact]
		public void OpponentBlocksASpikeItSeesComing()
		{
			StartQuickMatch();
			Player blocker = Opponent.players[1];
			Player attacker = null;
			HitRecorder recorder = RecordHits(blocker, () =>
			{
				attacker = SetUpAttack();
				// The blocker stands just past the net on the opponent's side, in line with the
				// set, at x = 0.
				Place(blocker, new Vector3(0, 0.1f, 0.9f));
				Run("aim 0 5");
				Run("wait 2");
			});

			// The touch right before the block must be the attacker's spike, and at that moment
			// the blocker must already be in BLOCKING.
			int block = recorder.hits.FindIndex(h => (bool)h["isBlocked"]);
			Assert.Same(blocker, recorder.hits[block]["player"]);
			Assert.Equal(attacker, recorder.hits[block - 1]["player"]);
			// The block was up before the spike was hit.
			Assert.Equal(PlayerState.BLOCKING, recorder.watchedStates[block - 1]);
			Assert.Equal(1, blocker.Stats.getBlockAttempt(1));
		}

		[Fact]
		public void ASecondBlockerComesDownOnceTheBallIsBlocked()
		{
			StartQuickMatch();
			Player second = Opponent.players[2];
			second.State = PlayerState.BLOCKING;
			// Its neighbour has just blocked the ball.
			Ball.IsBlocked = true;
			Run("wait 1");
			Assert.Equal(PlayerState.NORMAL, second.State);
		}

		/// <summary>A ball at height y just short of the net, falling fast, that is past the net's plane after one frame: is it still on the far side?</summary>
		bool PassesNet(float y)
		{
			Ball ball = Team.ball;
			ball.transform.position = new Vector3(0, y, -0.1f);
			// Reset comes after the position is set and before the velocity, so only the velocity
			// given here moves the ball in that frame.
			ball.Reset();
			ball.GetComponent<Rigidbody>().velocity = new Vector3(0, -9, 12);
			shell.Frames(1);
			return ball.transform.position.z > 0;
		}

		[Fact]
		public void NetStopsOnlyABallCrossingItsPlaneBelowTheTop()
		{
			StartQuickMatch();
			// Above the net's top where it crosses, below it at the frame's end.
			Assert.True(PassesNet(2.55f));
			Assert.False(PassesNet(2.45f));
		}

		[Fact]
		public void OpponentDoesNotBlockItsOwnServe()
		{
			StartQuickMatch();
			Player receiver = Team.players[1];
			HitRecorder recorder = RecordHits(receiver, () =>
			{
				Ball.ModifyParams(true, Player.NULL, 0.8f, new Vector3(receiver.x, 0, receiver.y));
				Place(Opponent.players[1], new Vector3(-0.5f, 0.1f, 1f));
				OtherTeam.Serve();
				// The player aims his receiver's touch into the opponent's court while the serve is still over there.
				Assert.StartsWith("aimed", Run("aim 0 5"));
				Run("wait 2");
			});

			// The serve's next touch is the receiver's: the server's own front row does not block it.
			Assert.False((bool)recorder.hits[1]["isBlocked"]);
			Assert.Same(receiver, recorder.hits[1]["player"]);
		}
		[Fact]
		public void OpponentDoesNotBlockItsOwnSet()
		{
			StartQuickMatch();
			Player setter = Opponent.players[4];
			HitRecorder recorder = RecordHits(setter, () =>
			{
				// One front-row player stands on the ball's path, the other where it comes down (he plays it next).
				Place(Opponent.players[1], new Vector3(0.3f, 0.1f, 1.5f));
				Place(Opponent.players[2], new Vector3(-0.5f, 0.1f, 0.9f));
				// The opponent's touch sends the ball toward the net over x = 0, on its own side.
				Team.ball.transform.position = new Vector3(0, 2, 1.5f);
				Team.ball.Reset();
				Ball.ModifyParams(true, 20f, 0.8f, new Vector3(0, 0, 0.6f));
				Ball.PlayerReadyToPlay(setter);
				Ball.Play(false);
				Run("wait 2");
			});

			Assert.DoesNotContain(recorder.hits, h => (bool)h["isBlocked"]);
		}
	}
}
