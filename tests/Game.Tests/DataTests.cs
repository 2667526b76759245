/*
 * Checks the game's data files and stored settings by running the real loaders and scenes through
 * TestKit's Load, Run and Find helpers. The checks cover every text key the sources use in both
 * languages, the language and sound buttons, the Plus build's menu, text breaking, team loading
 * and the player-names editor. Several tests set static game state, and the ones that change it
 * for the test alone put it back in a finally block.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The data files through their loaders (texts, teams and player names) and the stored settings.</summary>
	public class DataTests : TestKit
	{
		/// <summary>
		/// Reads the current text of the InputField found under that name in the loaded scene.
		/// </summary>
		static string InputText(string name) { return Find<InputField>(name).text; }

		[Fact]
		public void TextsHoldEveryKeyTheCodeUsesInBothLanguages()
		{
			string src = Directory.GetCurrentDirectory();
			while (!Directory.Exists(Path.Combine(src, "src"))) src = Path.GetDirectoryName(src);
			string code = string.Concat(Directory.GetFiles(Path.Combine(src, "src"), "*.cs").Select(File.ReadAllText));
			// Catches the string literal passed to TextManager.Get or HasKey, and the literal in
			// "string txtN = ...", only when a ')' or ';' follows it. For example,
			// TextManager.Get("Play") yields Play, but Get("a" + b) yields nothing, so keys built
			// at run time go unchecked. GetFiles is not recursive, so only files directly in src
			// are read.
			string[] keys = Regex.Matches(code, "(?:TextManager\\.(?:Get|HasKey) *\\( *|string txt\\d = )\"([^\"]*)\"(?= *[);])")
				.Select(m => m.Groups[1].Value).Distinct().ToArray();
			// Guards against the pattern silently matching nothing, which would let the loop below
			// pass with no keys at all.
			Assert.True(keys.Length > 100);

			Load("MainMenuScene");
			for (int i = 0; i < 2; i++)
			{
				// Joining the missing keys gives an empty string when all are present, and
				// otherwise names them in the failure message; the loop then switches language so
				// the second pass checks the other one.
				Assert.Equal("", string.Join(", ", keys.Where(k => !TextManager.HasKey(k))));
				TextManager.ChangeLanguage();
			}
		}

		[Fact]
		public void LanguageButtonSwitchesFromTheLanguageInUse()
		{
			// A new run on fresh data and an English system starts in English.
			TextManager old = Object.FindObjectOfType<TextManager>();
			if (old != null) Object.Destroy(old.gameObject);
			Load("MainMenuScene");

			// The first tap moves from English to Polish and the second moves back, as the two
			// asserts check.
			Run("tap LanguageBtn");
			Assert.Equal("Polityka prywatności", Find<Text>("PrivacyPolicyText").text);
			Run("tap LanguageBtn");
			Assert.Equal("Privacy policy", Find<Text>("PrivacyPolicyText").text);
			// The old data folder is not on this machine, so there is nothing to move.
			Assert.Equal("done", PlayerPrefs.GetString("filesCopied"));
		}

		[Fact]
		public void PlusBuildHidesTheLanguageButtonAndTheMenuStillTakesTaps()
		{
			// The kept text manager is made first, in the test's language.
			Load("MainMenuScene");
			PELLATRAManager.BUILD_FOR_PLUS = true;
			// BUILD_FOR_PLUS is static and would leak into later tests, so finally puts it back to
			// false even when an assert fails.
			try
			{
				Load("MainMenuScene");
				Assert.Null(GameObject.Find("LanguageBtn"));
				Assert.Equal("tapped LearnBtn -> scene Tutorial", Run("tap LearnBtn"));
			}
			finally { PELLATRAManager.BUILD_FOR_PLUS = false; }
		}

		[Fact]
		public void BreakTextEndsWithALongWordOrALastCharacterAlone()
		{
			// Runs on a task with a 5-second wait, so a call that never returns fails the test
			// instead of hanging it. Each result has its '\r' removed, so the expected strings
			// hold with either kind of line ending.
			Task<string[]> broken = Task.Run(() => new[] { Func.BreakText("aaa bbbbbbbbbbbb cc", 5), Func.BreakText("aaaa  bbbbbbbbbb", 5), Func.BreakText("x\ny", 5) });
			Assert.True(broken.Wait(5000));
			Assert.Equal("aaa\nbbbb\nbbbbb\nbbb\ncc\n", broken.Result[0].Replace("\r", ""));
			Assert.Equal("aaaa\nbbb\nbbbbb\nbb\n", broken.Result[1].Replace("\r", ""));
			Assert.Equal("x\ny\n", broken.Result[2].Replace("\r", ""));
		}

		[Fact]
		public void TeamsLoadDistinctAndMakeRandomKeepsThePlayersTeam()
		{
			TeamsDataXMLLoader loader = new TeamsDataXMLLoader();
			loader.LoadTeamsDataFromXML();
			Assert.Equal(24, loader.teamsList.Select(t => t.id).Distinct().Count());
			// Together with the distinct count above, 24 entries with 24 distinct ids means no
			// team id appears twice.
			Assert.Equal(24, loader.teamsList.Count);

			// playerTeamId is static, so it is saved here and restored in finally.
			byte saved = GameControl.playerTeamId;
			try
			{
				GameControl.playerTeamId = 5;
				string state = loader.teamsList.Single(t => t.id == 5).state;
				loader.MakeRandom();
				// The player's team is looked up again by playerTeamId after MakeRandom, and its
				// state must equal the state that team 5 had before.
				Assert.Equal(state, loader.teamsList.Single(t => t.id == GameControl.playerTeamId).state);
			}
			finally { GameControl.playerTeamId = saved; }
		}

		[Fact]
		public void NamesEditorSavesAnEditAndRestoresDefaults()
		{
			GameControl.sceneBeforeNamesEditor = "MainMenuScene";
			// The country is given by the Polish key, while the scene shows the English name, as
			// the next assert checks.
			GameControl.namesEditor_firstCountry = "Argentyna";
			Load("NamesEditScene");
			Assert.Equal("Argentina", Find<Text>("Country").text);
			Assert.Equal("Benedetti", InputText("Player1"));
			Assert.Equal("Medina", InputText("Player12"));

			Run("type Player1 Kowalski");
			// A name typed over earlier frames, its edit ended by a tap elsewhere, is kept too.
			InputField second = Find<InputField>("Player2");
			// Calls the select handler that SceneKit registered for Player2 directly, then changes
			// the text and runs two frames before ending the edit, the way a user typing in a
			// field and tapping elsewhere would.
			SceneKit.SelectHandlers[second.gameObject](new BaseEventData { selectedObject = second.gameObject });
			second.text = "Nowak";
			shell.Frames(2);
			second.onEndEdit.Invoke(second.text);
			Assert.Equal("Nowak", InputText("Player2"));
			Assert.EndsWith("-> scene MainMenuScene", Run("click BackBtn"));
			Assert.Equal("Kowalski", PlayerNamesLoader.NamesForCountry("Argentyna")[0]);

			Load("NamesEditScene");
			Assert.Equal("Kowalski", InputText("Player1"));
			// Default opens a confirmation popup, and YesBtn confirms it; the popup must be gone
			// afterwards.
			Run("click DefaultBtn");
			Run("click YesBtn");
			Assert.Equal("Benedetti", InputText("Player1"));
			Assert.Equal("Benedetti", PlayerNamesLoader.NamesForCountry("Argentyna")[0]);
			Assert.Null(GameObject.Find("Popup"));
		}
		[Fact]
		public void SoundButtonSilencesMusicAndClicksAndTheChoiceOutlivesARestart()
		{
			Load("MainMenuScene");
			BackgroundMusic music = Object.FindObjectOfType<BackgroundMusic>();
			Assert.True(music.audioSrc.isPlaying);
			Run("tap SoundBtn");
			Run("wait 2.5");
			Assert.Equal("MainMenuScene/soundOff", Find<SpriteRenderer>("SoundBtn").sprite.name);
			Assert.False(music.audioSrc.isPlaying);

			// A new run: the kept sound objects are made again from the stored choice.
			Object.Destroy(music.gameObject);
			Object.Destroy(Object.FindObjectOfType<SoundManager>().gameObject);
			Load("MainMenuScene");
			Assert.Equal("MainMenuScene/soundOff", Find<SpriteRenderer>("SoundBtn").sprite.name);
			Assert.False(Object.FindObjectOfType<BackgroundMusic>().audioSrc.isPlaying);
			// The tap's own click came before sound went back on.
			Assert.DoesNotContain("btnClick", LogOf(() => Run("tap SoundBtn")));
			Assert.Equal("MainMenuScene/soundOn", Find<SpriteRenderer>("SoundBtn").sprite.name);
			Assert.True(Object.FindObjectOfType<BackgroundMusic>().audioSrc.isPlaying);
		}
	}
}
