/*
 * Drives the tutorial through text commands run by the TestKit harness, then checks which tutorial
 * step the director is on and what the board shows after taps, aims and waits. Tests start from
 * the main menu or the Tutorial scene, or jump straight to a later step with LoadAt, which sets
 * the step only after the scene has loaded. Some tests seed Random or write tournament save data
 * first, because the outcome they check depends on it.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TutorialTests : TestKit
	{
		/// <summary>
		/// Reports the class name of the director's current tutorial, so assertions compare against
		/// names like "Tutorial4".
		/// </summary>
		static string Step { get { return GameManager.TutDirector.GetCurrentTutorial().GetType().Name; } }
		/// <summary>
		/// Reads the text of the TextMesh found under the name "Board".
		/// </summary>
		static string Board { get { return Find<TextMesh>("Board").text; } }

		void Play(params string[] commands)
		{
			// Commands run in order and their returned strings are discarded; call Run directly
			// when a result must be checked.
			foreach (string c in commands) Run(c);
		}

		/// <summary>The Tutorial scene with its director already on the given step (as the previous step hands over).</summary>
		void LoadAt(TutorialState step)
		{
			Load("Tutorial");
			GameManager.TutDirector.SetTutorialState(step);
		}

		[Fact]
		public void LearnOpensTheTutorialWhoseFirstBoardClosesIntoTheOpponentsServeToTheReceiver()
		{
			Load("MainMenuScene");
			Assert.Equal("tapped LearnBtn -> scene Tutorial", Run("tap LearnBtn"));
			Run("wait 1");
			Assert.Equal("Tutorial1: board plansza01", Board);

			Run("tap BoardButton");
			// Aiming is refused while a board is up, yet the step has already moved to Tutorial2
			// and the crosshair is shown.
			Assert.StartsWith("nothing to aim: a tutorial board is up", Run("aim 0 -3"));
			Assert.Equal("Tutorial2", Step);
			Assert.True(Crosshair.GetInstance().IsShown);
		}

		[Fact]
		public void ReceiveOffThePlayersSideIsReplayedAndOnItMovesOn()
		{
			Load("Tutorial");
			Play("wait 1", "tap BoardButton");
			Assert.StartsWith("nothing to aim: a tutorial board is up", Run("aim 0 -3"));
			Ball ball = PlayerTeam.GetInstance().ball;
			Vector3 atCrosshair = ball.transform.position;
			Run("tap BoardButton");
			// Aiming at y 5 sends the receive off the player's side, so the next lines expect
			// Tutorial2 to be replayed with the ball left where it was.
			Run("aim 0 5");

			Assert.Equal("Tutorial2: board plansza02 (try again)", Board);
			Assert.Equal(atCrosshair, ball.transform.position);
			Run("tap BoardButton");
			Assert.StartsWith("aimed", Run("aim 0 -3"));
			Assert.Equal("Tutorial3", Step);
		}

		[Fact]
		public void SpikeIntoAGapScoresAndTheSecondButtonRepeatsTheReceive()
		{
			// Seed 3 fixes the random parts of the rally, so the spike at -4.2, 4.5 is expected to
			// land inside the other team's court.
			Random.InitState(3);
			Load("Tutorial");
			Play("wait 1", "tap BoardButton", "aim 0 -3", "tap BoardButton", "aim 0 -3", "aim 0 -1", "tap BoardButton", "aim 0 -1", "aim 2 5", "tap BoardButton");
			Assert.Equal("Tutorial4", Step);
			Run("aim -4.2 4.5");
			Run("wait 5");
			Assert.Equal("Tutorial5: board plansza05", Board);
			Assert.True(OtherTeam.ContainsPoint(PlayerTeam.GetInstance().ball.bounceSpot.transform.position));

			// The second button goes back to the receive: Tutorial2 with the opponent serving.
			Run("tap BoardButton2");
			Run("wait 1.5");
			Assert.Equal("Tutorial2", Step);
			Assert.Equal(GameState.SERVE_OPPONENT, GameManager.State);
		}

		[Fact]
		public void ServeTappedOnOwnSideRestartsAndIntoTheOpponentsCourtMovesOn()
		{
			LoadAt(new Tutorial6());
			Play("wait 1", "tap BoardButton", "aim 0 -5");
			Assert.Equal("Tutorial6: board plansza06 (try again)", Board);

			Play("tap BoardButton", "aim 0 5", "wait 6");
			Assert.Equal("Tutorial7: board plansza07", Board);
		}

		[Fact]
		public void DefenceAndBlockFinishTheTutorialAndItsLastStepIsGoneWithTheScene()
		{
			LoadAt(new Tutorial10());
			Assert.StartsWith("nothing to aim: a tutorial board is up", Run("aim -2 -5"));
			Run("tap BoardButton");
			Assert.StartsWith("sent", Run("aim -2 -5"));
			Run("wait 4");
			Assert.Equal("Tutorial11: board plansza11", Board);

			// Tapping the last board returns to the main menu after a second.
			Assert.Equal("tapped BoardButton", Run("tap BoardButton"));
			Run("wait 1");
			Assert.Equal("scene: MainMenuScene", Run("scene"));
			// A second run is not sent back to the menu by the first one's last step.
			Play("tap LearnBtn", "wait 1", "tap BoardButton", "wait 1.5");
			Assert.Equal("Tutorial2", Step);
		}

		[Fact]
		public void LeavingByThePauseMenuKeepsTheSavedTournamentMatch()
		{
			// A tournament match with opponentScore 5 is saved before the tutorial loads, so the
			// test can show that Save and Exit from the tutorial's pause menu leaves that save
			// unchanged.
			GameControl.currentGameType = GameType.Tournament;
			GameControl.playerTeamId = 1;
			GameControl.CreateNewRandomTournament(false);
			GameControl.ChangeBallMaterialTo(1);
			System.Collections.Generic.Dictionary<string, object> saved = MatchLogic.GetEmptyMatchStateDictionary();
			saved["opponentScore"] = 5;
			MatchSerializer.SaveTournamentMatch(saved);
			Load("Tutorial");
			Run("click PauseBtn");
			Assert.EndsWith("-> scene MainMenuScene", Run("click SaveAndExitBtn"));
			Assert.Equal(5, (int)MatchSerializer.LoadTournamentMatch()["opponentScore"]);
		}

		[Fact]
		public void AFailedDefenceAttemptForgetsItsBlock()
		{
			Tutorial10 step = new Tutorial10();
			LoadAt(step);
			Events.OnEvent(EventName.BLOCK_STARTED, PlayerTeam.GetInstance());
			// The ball bounced: the attempt starts over, and the next one must block again.
			step.Reset();
			// Reads the non-public blocked field by reflection to check that Reset cleared it.
			Assert.False((bool)typeof(Tutorial10).GetField("blocked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(step));
		}
	}
}
