/*
 * Plays the tournament and quick-match flows through the shell and checks GameControl's tables,
 * stages, saves and purchase gates. StartTournament puts a tournament straight into GameControl's
 * static state, which the scenes then read; other tests reach that state through the menu screens.
 * WinPlayerMatch writes a 3:0 player win into the participants and the summary data. PlayOnUntil
 * calls it at each summary whose match is not yet finished while tapping through scenes, so whole
 * tournaments run without playing a Match scene. SetOwned turns purchases on or off for the gate
 * tests.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public class TournamentTests : TestKit
	{
		static string Scene() { return SceneManager.GetActiveScene().name; }

		static void StartTournament(bool random)
		{
			GameControl.currentGameType = GameType.Tournament;
			GameControl.playerTeamId = 1;
			GameControl.CreateNewRandomTournament(random);
		}

		/// <summary>What GameManager.MatchFinished records when the player's team wins 3:0.</summary>
		static void WinPlayerMatch()
		{
			Match m = GameControl.CurrentPlayerMatchToBePlayed();
			// The player's team may be either side of the pairing, so winner and loser are chosen
			// by comparing ids.
			bool playerIsA = m.teamA.id == GameControl.playerTeamId;
			m.teamASetsWon = playerIsA ? 3 : 0;
			m.teamBSetsWon = playerIsA ? 0 : 3;
			TournamentParticipant winner = GameControl.TournamentParticipantForTeam(playerIsA ? m.teamA : m.teamB);
			TournamentParticipant loser = GameControl.TournamentParticipantForTeam(playerIsA ? m.teamB : m.teamA);
			// Tallies follow a 3:0: the winner gains a match and three sets, the loser a lost
			// match and three lost sets, and AddPointsForResult gives 3 and 0 points, as the
			// ordering test shows.
			winner.matchesWon++; winner.setsWon += 3; winner.AddPointsForResult(3, 0);
			loser.matchesLost++; loser.setsLost += 3; loser.AddPointsForResult(0, 3);
			// Three sets of 25:20, given to whichever side the player is on.
			int[] won = { 25, 25, 25 }, lost = { 20, 20, 20 };
			// matchFinished true is what PlayOnUntil checks, so the next pass at this summary taps
			// on instead of recording the win again.
			GameControl.matchSummaryData = new MatchSummaryData { match = m, matchFinished = true, numOfSetsPlayed = 3,
				teamASetsResult = playerIsA ? won : lost, teamBSetsResult = playerIsA ? lost : won };
		}

		/// <summary>Taps on through the tournament's screens, the player winning each match, until the given scene; returns the scenes passed.</summary>
		List<string> PlayOnUntil(string last)
		{
			List<string> scenes = new List<string>();
			// The 300-step cap stops a flow that never reaches the scene from looping forever; the
			// assert after the loop then fails, naming the scene it stopped on.
			for (int i = 0; i < 300 && Scene() != last; i++)
			{
				string scene = Scene();
				scenes.Add(scene);
				// A summary shown before a match has matchFinished false; filling it in makes the
				// next Button tap continue as after a played match.
				if (scene == "MatchSummaryScene" && !GameControl.matchSummaryData.matchFinished)
					WinPlayerMatch();
				// Table, semifinal and final screens advance with PlayBtn, and every other scene
				// with a button named Button.
				Run(scene == "TableScene" || scene == "SemifinalsScene" || scene == "FinalScene" ? "tap PlayBtn" : "tap Button");
			}
			Assert.Equal(last, Scene());
			return scenes;
		}

		static void SetOwned(bool owned, params string[] items)
		{
			foreach (string item in items)
			{
				// Owning goes through the purchase hook, and un-owning sets the flag directly.
				if (owned) SmartIAP.Instance().CompletePurchaseForTest(item);
				else StoreAssets.SetItemOwned(item, false);
			}
		}

		[Fact]
		public void ParticipantPointsAndOrdering()
		{
			// Result to points: 3:0 and 3:1 give 3, 3:2 gives 2, 2:3 gives 1, and 1:3 gives 0.
			int[][] results = { new[] { 3, 0 }, new[] { 3, 1 }, new[] { 3, 2 }, new[] { 2, 3 }, new[] { 1, 3 } };
			Assert.Equal(new[] { 3, 3, 2, 1, 0 }, results.Select(r =>
			{
				TournamentParticipant p = new TournamentParticipant();
				p.AddPointsForResult(r[0], r[1]);
				return p.points;
			}));

			// Points first, then matches won, then the sets ratio, then the small points ratio.
			var rows = new List<TournamentParticipant> {
				new TournamentParticipant { team = new Team { id = 1 }, points = 6, matchesWon = 2, setsWon = 6, setsLost = 3, smallPointsScored = 200, smallPointsLost = 150 },
				new TournamentParticipant { team = new Team { id = 2 }, points = 6, matchesWon = 2, setsWon = 6, setsLost = 3, smallPointsScored = 210, smallPointsLost = 150 },
				new TournamentParticipant { team = new Team { id = 3 }, points = 6, matchesWon = 2, setsWon = 6, setsLost = 2 },
				new TournamentParticipant { team = new Team { id = 4 }, points = 6, matchesWon = 3, setsWon = 9, setsLost = 9 },
				new TournamentParticipant { team = new Team { id = 5 }, points = 7 },
			};
			// The sort uses the participants' own ordering. Team 5 leads on points and team 4 on
			// matches won. Team 3 comes next on sets ratio, 3.0 against 2.0, and team 2 beats team
			// 1 on small points, 210/150 against 200/150.
			rows.Sort();
			Assert.Equal(new byte[] { 5, 4, 3, 2, 1 }, rows.Select(r => r.team.id));
			// rows[3] is team 2 after sorting, and 210/150 prints with three decimals as 1.400.
			Assert.Equal("1.400", rows[3].SmallPointsRatioString());
			// rows[2] is team 3, with two wins and none of them 3:2, hence 2 (0).
			Assert.Equal("2 (0)", rows[2].MatchesWonString());
		}

		/// <summary>
		/// Runs once for each draw option; both must reach the table with the same settings.
		/// </summary>
		[Theory]
		[InlineData("OFICJALNY 2014")]
		[InlineData("LOSOWY")]
		public void NewTournamentGoesFromTheMenuThroughChoicesToTheTableAndTheMatch(string draw)
		{
			Load("MainMenuScene");
			// Marking the tutorial as seen keeps it out of the menu flow.
			PlayerPrefs.SetInt("PlayerSawTutorial", 1);
			Assert.EndsWith("-> scene DifficultyScene", Run("tap TournamentBtn"));
			Assert.EndsWith("-> scene MatchLengthScene", Run("tap HardBtn"));
			Assert.EndsWith("-> scene SelectTeamScene", Run("gui " + TextManager.Get("KRÓTKI")));
			Run("tap SelectBtn");
			Assert.EndsWith("-> scene TableScene", Run("gui " + TextManager.Get(draw)));
			// Hard with the chosen length gives sets to 10 and a tie-break to 7.
			Assert.Equal(new[] { GameManager.HARD, 10, 7 }, new[] { GameControl.tournamentDifficulty, GameControl.setLength, GameControl.tieBreakLength });

			// Four groups of six; the player's team (Poland) is the one with the player's id.
			Assert.Equal(new[] { "A", "B", "C", "D" }, GameControl.AllGroupNames());
			Assert.All(GameControl.AllGroupNames(), g => Assert.Equal(6, GameControl.TournamentParticipantsForGroupName(g).Count));
			string group = GameControl.PlayerTeamGroupName();
			Assert.Equal("Polska", GameControl.TournamentParticipantsForGroupName(group).Single(p => p.team.id == GameControl.playerTeamId).team.state);
			// The default tab shows the match columns' numbers, e.g. "0 (0)" won (won 3:2).
			Assert.Contains("gui label: 0 (0)", Run("show"));

			// Play makes the earlier results first (if any), then leads to the pre-match summary.
			if (!Run("tap PlayBtn").EndsWith("MatchSummaryScene"))
				Assert.EndsWith("-> scene MatchSummaryScene", Run("tap PlayBtn"));
			// The summary must hold the very match GameControl names as the player's next one, and
			// it must come from the player's group.
			Match match = GameControl.matchSummaryData.match;
			Assert.Same(GameControl.CurrentPlayerMatchToBePlayed(), match);
			Assert.Equal(match.TeamsGroupName(), group);
			Assert.Contains("gui label: Poland", Run("show"));
			Run("tap Button");
			// Button on the pre-match summary starts the Match scene.
			Assert.Equal("Match", Scene());
		}

		[Fact]
		public void FullFirstStageIsPlayedOutAndPromotesTheBestFourOfEachGroup()
		{
			// Tables and match lists are taken before play, and the later asserts read these same
			// lists, so they must be the ones the game updates.
			StartTournament(false);
			string[] groups = { "A", "B", "C", "D" };
			List<TournamentParticipant>[] tables = groups.Select(GameControl.TournamentParticipantsForGroupName).ToArray();
			List<Match> matches = groups.SelectMany(GameControl.TournamentMatchesForGroupName).ToList();
			Load("TableScene");

			PlayOnUntil("PromotionScene");

			// Four groups of six each play a round robin of 15 matches, 60 in all, and every team
			// plays five.
			Assert.Equal(60, matches.Count(m => m.IsPlayed()));
			PromotionData data = GameControl.promotionData;
			Assert.Equal(PromotionType.ToSecondStage, data.promotionType);
			List<Team>[] promoted = { data.groupA, data.groupB, data.groupC, data.groupD };
			for (int g = 0; g < 4; g++)
			{
				Assert.All(tables[g], t => Assert.Equal(5, t.matchesWon + t.matchesLost));
				// Sorting with the participants' ordering gives the expected top four, which must
				// match the promoted list in order.
				tables[g].Sort();
				Assert.Equal(tables[g].Take(4).Select(t => t.team.id), promoted[g].Select(t => t.id));
			}
			// The second stage: A's and B's four in group E, C's and D's in F, a round robin of 28 matches each.
			Assert.Equal(TournamentStage.SecondGroupStage, GameControl.CurrentGroupStage());
			// Both sides are sorted by id, since group E's order need not follow the promotion
			// lists.
			Assert.Equal(data.groupA.Concat(data.groupB).Select(t => t.id).OrderBy(i => i),
				GameControl.TournamentParticipantsForGroupName("E").Select(p => p.team.id).OrderBy(i => i));
			// Eight teams in a round robin play 8*7/2 = 28 matches.
			Assert.Equal(28, GameControl.TournamentMatchesForGroupName("F").Count);
			Run("frames 2");
			// After two frames the promotion screen must show group D's fourth promoted team.
			Assert.Contains("gui label: " + data.groupD[3].StateToDisplay(), Run("show"));
		}

		[Fact]
		public void WinningEveryMatchLeadsThroughEveryStageToVictory()
		{
			StartTournament(false);
			Load("TableScene");

			List<string> scenes = PlayOnUntil("PlayerFinalVictoryScene");

			// Distinct keeps first-seen order, so this also checks the order in which each scene
			// first appears.
			Assert.Equal(new[] { "TableScene", "MatchSummaryScene", "PromotionScene", "SemifinalsScene", "FinalScene" }, scenes.Distinct());
			// One promotion after the first stage and one after the second.
			Assert.Equal(2, scenes.Count(s => s == "PromotionScene"));
			// Stage 1: 5 matches, stage 2: 7, stage 3: 2, the semifinal and the final.
			Assert.Equal(16, scenes.Count(s => s == "MatchSummaryScene"));
			Run("frames 2");
			string screen = Run("show");
			Assert.Contains("gui label: VICTORY !", screen);
			Assert.Contains("gui label: Poland", screen);
			Assert.EndsWith("-> scene MainMenuScene", Run("tap Button"));
			// Winning ends the tournament, so no save is left for Continue.
			Assert.False(GameControl.IsTournamentStateSaved());
		}

		[Fact]
		public void BackSavesAndContinueResumesTheSameStageTableAndNextMatch()
		{
			StartTournament(false);
			// EASY is set here and HARD later, so after Continue the EASY value can only come from
			// the save.
			GameControl.tournamentDifficulty = GameManager.EASY;
			Load("TableScene");
			// Play is tapped once before capturing, so the saved table is compared after whatever
			// that tap changed.
			Run("tap PlayBtn");
			string group = GameControl.PlayerTeamGroupName();
			string[] table = GameControl.TournamentParticipantsForGroupName(group).Select(p => p.team.id + ":" + p.points + ":" + p.setsWon).ToArray();
			Match next = GameControl.CurrentPlayerMatchToBePlayed();
			byte player = GameControl.playerTeamId;
			// Leaving the table with Back saves the tournament.
			Assert.EndsWith("-> scene MainMenuScene", Run("tap BackBtn"));

			// What is in memory now differs from the save, so only loading it can bring it back.
			GameControl.TournamentParticipantsForGroupName(group)[0].points += 50;
			// Each field is set to a value the save does not hold.
			GameControl.playerTeamId = 0;
			GameControl.tournamentDifficulty = GameManager.HARD;
			GameControl.gameOverHasBeenShowed = true;

			Assert.EndsWith("-> scene TableScene", Run("tap ContinueBtn"));
			Assert.Equal(TournamentStage.FirstGroupStage, GameControl.CurrentGroupStage());
			Assert.Equal(player, GameControl.playerTeamId);
			Assert.Equal(GameManager.EASY, GameControl.tournamentDifficulty);
			Assert.False(GameControl.gameOverHasBeenShowed);
			Assert.Equal(table, GameControl.TournamentParticipantsForGroupName(group).Select(p => p.team.id + ":" + p.points + ":" + p.setsWon));
			Match resumed = GameControl.CurrentPlayerMatchToBePlayed();
			// Compared by ids and date, because the loaded match is a new object.
			Assert.Equal(new object[] { next.teamA.id, next.teamB.id, next.matchDate }, new object[] { resumed.teamA.id, resumed.teamB.id, resumed.matchDate });
			// The resumed match must be one of the objects in the group's match list, so the
			// player's next match and the table stay linked.
			Assert.Contains(GameControl.TournamentMatchesForGroupName(group), m => ReferenceEquals(m, resumed));
		}

		[Fact]
		public void ContinuedTournamentMatchShowsThePlayersNames()
		{
			StartTournament(false);
			GameControl.ChangeBallMaterialTo(1);
			// Saves a tournament match built from an empty state, so Continue in the menu goes
			// straight to the Match scene.
			MatchSerializer.SaveTournamentMatch(MatchLogic.GetEmptyMatchStateDictionary());
			Load("MainMenuScene");

			Assert.EndsWith("-> scene Match", Run("tap ContinueBtn"));
			// After loading, the first player's name field must be filled in from the team data.
			Assert.Contains("You0Name  \"Wierzbicki\"", Run("show"));
		}

		[Fact]
		public void PurchaseGatesShowTheShopPopupWithoutTheItem()
		{
			Load("MainMenuScene");
			// Without superpack1 and teams_unlock quick match is gated: the tap changes no scene,
			// and OK leads to the shop.
			SetOwned(false, "superpack1", "teams_unlock");
			Assert.Equal("tapped QuickMatchBtn", Run("tap QuickMatchBtn"));
			Assert.Contains("gui label: " + TextManager.Get("UNLOCK_QUICKMATCH"), Run("show"));
			Assert.EndsWith("-> scene ShopScene", Run("gui OK"));

			GameControl.currentGameType = GameType.Tournament;
			Load("SelectTeamScene");
			// NextBtn moves off the first team, so selecting needs the teams unlock, and the draw
			// choice must not appear.
			Run("tap NextBtn");
			Run("tap SelectBtn");
			string screen = Run("show");
			Assert.Contains("gui label: " + TextManager.Get("Aby rozegrać turniej inną drużyną niż Polska musisz odblokować resztę zespołów."), screen);
			Assert.DoesNotContain(TextManager.Get("LOSOWY"), screen);
		}

		[Fact]
		public void QuickMatchTeamGateTestsTheTeamOnScreen()
		{
			// In quick match the gate checks the team shown after NextBtn, and the team-choice
			// heading stays on screen.
			GameControl.currentGameType = GameType.QuickMatch;
			Load("SelectTeamScene");
			SetOwned(false, "teams_unlock");
			Run("tap NextBtn");
			Run("tap SelectBtn");
			string screen = Run("show");
			Assert.Contains("gui label: " + TextManager.Get("Aby rozegrać mecz inną drużyną niż Polska musisz odblokować resztę zespołów."), screen);
			Assert.Contains("gui label: " + TextManager.Get("WYBIERZ SWOJĄ DRUŻYNĘ"), screen);
		}

		[Fact]
		public void QuickMatchGoesThroughChoicesToTheSummaryAndBackToTheMenu()
		{
			Load("MainMenuScene");
			// Ownership persists beyond this test, so the finally block removes it again even when
			// an assert fails.
			SetOwned(true, "superpack1");
			try
			{
				PlayerPrefs.SetInt("PlayerSawTutorial", 1);
				Assert.EndsWith("-> scene DifficultyScene", Run("tap QuickMatchBtn"));
				Assert.EndsWith("-> scene MatchLengthScene", Run("tap EasyBtn"));
				Assert.EndsWith("-> scene SelectTeamScene", Run("gui " + TextManager.Get("REALISTYCZNY")));
				// The first Select picks the player's team, and a second screen then asks for the
				// computer's team.
				Run("tap SelectBtn");
				Assert.Contains(TextManager.Get("WYBIERZ DRUŻYNĘ DLA KOMPUTERA"), Run("show"));
				Assert.EndsWith("-> scene MatchSummaryScene", Run("tap SelectBtn"));
				Match match = GameControl.CurrentPlayerMatchToBePlayed();
				// The default choices give Polska against Serbia, and Easy with this length gives
				// sets to 25 and a tie-break to 15.
				Assert.Equal(new[] { "Polska", "Serbia" }, new[] { match.teamA.state, match.teamB.state });
				Assert.Equal(new[] { GameManager.EASY, 25, 15 }, new[] { GameControl.quickMatchDifficulty, GameControl.setLength, GameControl.tieBreakLength });
				Assert.Contains("gui label: " + TextManager.Get("SZYBKI MECZ"), Run("show"));

				// After the match (GameManager hands the summary its finished data) the button leads to the menu.
				GameControl.matchSummaryData = new MatchSummaryData { match = match, matchFinished = true };
				Assert.EndsWith("-> scene MainMenuScene", Run("tap Button"));
			}
			finally
			{
				SetOwned(false, "superpack1");
			}
		}

		[Fact]
		public void FlagsStayOnTheirRowsAfterPlayMakesEarlierResults()
		{
			StartTournament(false);
			Load("TableScene");
			// Exactly tapped PlayBtn means Play stayed on the table, having only made earlier
			// results.
			Assert.Equal("tapped PlayBtn", Run("tap PlayBtn"));

			// Each points-table row: its rank, its flag, then its team's name.
			Dictionary<string, string> names = GameControl.TournamentParticipantsForGroupName("A").ToDictionary(p => "Flags/" + p.team.state, p => p.team.StateToDisplay());
			List<GUIEntry> pass = GUI.LastPass;
			int rows = 0;
			// A row is an image drawn right after a label holding the next expected rank, and the
			// entry after the image must be that flag's team name. Because entries are scanned
			// once, rows must appear in rank order.
			for (int i = 1; i + 1 < pass.Count; i++)
			{
				if (pass[i].kind != "image" || pass[i - 1].text != (rows + 1).ToString()) continue;
				Assert.Equal(names[pass[i].text], pass[i + 1].text);
				rows++;
			}
			// Group A's six teams give six rows.
			Assert.Equal(6, rows);
		}
		[Fact]
		public void DecliningTheSavedQuickMatchStartsTheChosenOneAndYesResumesIt()
		{
			Load("MainMenuScene");
			SetOwned(true, "superpack1");
			try
			{
				PlayerPrefs.SetInt("PlayerSawTutorial", 1);
				// Poland vs Australia with sets to 10, saved at 0:1.
				TeamsDataXMLLoader loader = new TeamsDataXMLLoader();
				loader.LoadTeamsDataFromXML();
				GameControl.currentGameType = GameType.QuickMatch;
				// Builds the quick match of team 1 against Australia directly, without the menus.
				GameControl.CreateQuickMatch(new Match { teamA = loader.teamsList.Find(t => t.id == 1), teamB = loader.teamsList.Find(t => t.state == "Australia") });
				GameControl.playerTeamId = 1;
				// Sets to 10 differ from the 25 a new Easy match gets, so the resumed value shows
				// it came from the save.
				GameControl.setLength = 10;
				GameControl.ChangeBallMaterialTo(1);
				Load("Match");
				// One point to the opponent gives the saved 0:1 score.
				MatchLogic.PointScored(OtherTeam.GetInstance(), OtherTeam.GetInstance().players[0], LastScore.ATTACK);
				Run("click PauseBtn");
				Assert.EndsWith("-> scene MainMenuScene", Run("click SaveAndExitBtn"));

				Run("tap QuickMatchBtn");
				// Yes resumes the save with its score and set length intact.
				Assert.EndsWith("-> scene Match", Run("gui popup_yes_en"));
				Assert.Equal(new[] { 0, 1, 10 }, new[] { MatchLogic.PlayerScore, MatchLogic.OpponentScore, GameControl.setLength });
				Run("click PauseBtn");
				Run("click SaveAndExitBtn");

				Run("tap QuickMatchBtn");
				// No starts the menu flow again instead of resuming.
				Assert.EndsWith("-> scene DifficultyScene", Run("gui popup_no_en"));
				Run("tap EasyBtn");
				Run("gui " + TextManager.Get("REALISTYCZNY"));
				Run("tap SelectBtn");
				// NextBtn on the computer's team screen moves to a team other than Australia, as
				// checked below.
				Run("tap NextBtn");
				string computer = Find<GUIText>("TeamName").text;
				Assert.NotEqual("Australia", computer);
				Run("tap SelectBtn");
				Assert.EndsWith("-> scene Match", Run("tap Button"));
				Run("click PauseBtn");

				// The pause screen shows the chosen computer team in upper case, so the saved
				// match's teams were not reused.
				Assert.Equal(computer.ToUpper(), Find<UnityEngine.UI.Text>("Team2PauseText").text);
				// A fresh score of 0:0 and Easy's sets to 25 confirm the new match replaced the
				// saved one.
				Assert.Equal(new[] { 0, 0, 25 }, new[] { MatchLogic.PlayerScore, MatchLogic.OpponentScore, GameControl.setLength });
			}
			finally
			{
				SetOwned(false, "superpack1");
			}
		}
	}
}
