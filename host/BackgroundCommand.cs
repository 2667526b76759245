// `background`: the phone's home button and back to the game: the app is paused and comes back
// (scripts get OnApplicationPause(true), then OnApplicationPause(false); no frame runs between).
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
	public static class BackgroundCommand
	{
		[Command("background")]
		static string Background(Shell shell, string args)
		{
			string before = SceneManager.GetActiveScene().name;
			EngineHost.ApplicationPause(true);
			EngineHost.ApplicationPause(false);
			shell.Frames(4);
			string now = SceneManager.GetActiveScene().name;
			return "the app went to the background and came back" + (now != before ? " -> scene " + now : "");
		}
	}
}
