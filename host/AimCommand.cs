// `aim X Z`: the player's aiming in the match, by court point (x across, z along; the player's
// half is z < 0, the opponent's z > 0). It waits (up to 20 s of play) for something to aim, then:
// the serve: taps the opponent's court at X,Z; the crosshair under the player who will play the
// ball: drags it from there to X,Z and lets go; defence markers (only for a point on the player's
// half, Z < 0): drags the marker nearest to X,Z there. In the Tutorial scene it says when a board
// is up (`tap BoardButton` closes it).
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
	public static class AimCommand
	{
		const float MaxWait = 20f;

		[Command("aim")]
		static string Aim(Shell shell, string args)
		{
			string[] parts = args.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length != 2) return "aim X Z (a court point: x across, z along, z < 0 your half)";
			Vector3 point = new Vector3(Shell.ParseFloat(parts[0]), 0, Shell.ParseFloat(parts[1]));
			string scene = SceneManager.GetActiveScene().name;
			if ((scene != "Match" && scene != "Tutorial") || Crosshair.GetInstance() == null)
				return "aim works in the Match and Tutorial scenes only";
			for (int frame = 0; frame * Shell.FrameTime < MaxWait; frame++)
			{
				if (GUI.LastPass.Any(e => e.kind == "button" && e.text == "OK"))
					return "nothing to aim: the set or match is over (gui OK goes on)" + Score();
				if (GameManager.Paused || GameManager.TimeScale == 0)
					return "nothing to aim: the game is paused" + Score();
				// The tutorial pauses the court (teams and ball off) while a board is up.
				if (scene == "Tutorial" && !PlayerTeam.GetInstance().gameObject.activeSelf)
					return "nothing to aim: a tutorial board is up (tap BoardButton)" + Score();
				string done = Act(shell, point);
				if (done != null) return done + Score();
				shell.Frames(1);
			}
			return "nothing to aim for " + MaxWait + " s" + Score();
		}

		static string Act(Shell shell, Vector3 point)
		{
			Vector2 to = Screen(point);
			Player server = CrosshairServe.WaitingServer();
			if (server != null)
			{
				shell.Touch(to, to);
				if (CrosshairServe.WaitingServer() == server)
					return "the tap at " + Where(point) + " was not taken: " + server.playerName + " still waits to serve into the opponent's court";
				return "served from " + server.playerName + " to " + Where(point);
			}
			Crosshair crosshair = Crosshair.GetInstance();
			// A crosshair left under a player whom the ball no longer goes to (a tutorial step
			// replaying a touch) is not aimed.
			Player ready = PlayerTeam.GetInstance().ball.playerReadyToPlay;
			if (crosshair.IsShown && crosshair.gameObject.activeInHierarchy && (ready == null || ready == crosshair.targetPlayer))
			{
				string name = crosshair.targetPlayer.playerName;
				TargetWatch watch = new TargetWatch();
				Events.AddListener(EventName.TARGET_SET, watch);
				shell.Touch(Screen(crosshair.transform.position), to);
				Events.RemoveListener(EventName.TARGET_SET, watch);
				return watch.set ? "aimed " + name + "'s touch to " + Where(Crosshair.Target) : "too late: the ball was gone before " + name + "'s aim";
			}
			if (point.z < 0 && CrosshairsDefense.IsVisible() && !CrosshairsDefense.IsAlreadySet())
			{
				CrosshairDefense marker = Object.FindObjectOfType<CrosshairsDefense>().crosshairs
					.Where(c => c != null && c.allowed && c.gameObject.activeInHierarchy && c.IsVisible())
					.OrderBy(c => (c.transform.position - point).sqrMagnitude).FirstOrDefault();
				if (marker != null)
				{
					shell.Touch(Screen(marker.transform.position), to);
					return "sent " + marker.targetPlayer.playerName + " to defend at " + Where(marker.transform.position);
				}
			}
			return null;
		}

		class TargetWatch : EventListener
		{
			public bool set;
			public void OnEvent(EventName ev, object data) { set = true; }
		}

		static Vector2 Screen(Vector3 world)
		{
			Vector3 s = Camera.main.WorldToScreenPoint(world);
			return new Vector2(s.x, s.y);
		}

		static string Where(Vector3 p)
		{
			return p.x.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + "," + p.z.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture);
		}

		static string Score()
		{
			return " | set " + MatchLogic.CurrentSet() + " " + MatchLogic.PlayerScore + ":" + MatchLogic.OpponentScore;
		}
	}
}
