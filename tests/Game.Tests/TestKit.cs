using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Starts the game the way the host does, with its saved data in a fresh folder for each test
	/// class, so no test sees another's saves.
	/// </summary>
	public abstract class TestKit
	{
		protected readonly Shell shell = new Shell();

		protected TestKit()
		{
			string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Environment.SetEnvironmentVariable("GAME_DATA", dir);
			Environment.SetEnvironmentVariable("GAME_LANGUAGE", "en");
		}

		/// <summary>Loads a scene through its host builder and runs its first frames.</summary>
		protected void Load(string scene)
		{
			shell.Start(scene);
			// The promotion popup shows once a run, one frame after start, and holds the screen's
			// touches until it is closed.
			string notNow = TextManager.Get("LEV_2017_BTN_CANCEL");
			shell.Frames(2);
			if (GUI.LastPass.Exists(e => e.kind == "button" && e.text == notNow))
				Run("gui " + notNow);
		}

		protected string Run(string command)
		{
			return shell.Run(command);
		}

		/// <summary>What the game logs (to standard error: sounds played, links opened) while run runs.</summary>
		protected static string LogOf(Action run)
		{
			StringWriter log = new StringWriter();
			TextWriter stderr = Console.Error;
			Console.SetError(log);
			try { run(); }
			finally { Console.SetError(stderr); }
			return log.ToString();
		}

		protected static T Find<T>(string name) where T : Component
		{
			GameObject go = GameObject.Find(name);
			return go == null ? null : go.GetComponent<T>();
		}
	}
}
