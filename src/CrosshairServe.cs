using System.Collections;
using UnityEngine;

/// <summary>
/// The player's serve: while his server waits at the service spot with the ball, a tap on the
/// opponent's side aims the serve there (a tap on his own side only raises SERVE_TAP). The server
/// tosses the ball and hits it tossTime later. Shown (its picture on) while it waits for the tap.
/// </summary>
public class CrosshairServe : MonoBehaviour
{
	public static Vector3 Target;
	public float tossTime = 0.8f;

	void Update() {
		Player server = WaitingServer();
		GetComponent<SpriteRenderer>().enabled = server != null;
		if (server == null || Input.touchCount == 0 || Input.GetTouch(0).phase != TouchPhase.Ended) {
			return;
		}
		Vector3 point;
		if (!Crosshair.GroundPoint(Camera.main.ScreenPointToRay(Input.GetTouch(0).position), out point)) {
			return;
		}
		if (!OtherTeam.PointOnTeamsHalf(point)) {
			Events.OnEvent(EventName.SERVE_TAP, this);
			return;
		}
		Target = point;
		server.ThrowBall();
		server.shotTarget = point;
		server.shotAngle = Player.NULL;
		server.aimedShot = true;
		server.shotQuality = Mathf.Clamp01(0.6f + Random.Range(0f, 0.2f) + Random.Range(0f, 0.2f) + (server.GetTeam()._StatServe - 0.5f) * 0.2f);
		GameManager.PauseBlocked = true;
		Events.OnEvent(EventName.TARGET_SET, this);
		Events.OnEvent(EventName.SERVE_TARGET_SET, server);
		server.StartCoroutine(Hit(server, tossTime));
	}

	/// <summary>
	/// The player's server standing at the service spot with the ball in his hands; else null.
	/// </summary>
	public static Player WaitingServer() {
		PlayerTeam team = PlayerTeam.GetInstance();
		if (team == null || GameManager.State != GameState.SERVE_PLAYER || !team.ball.isOnGround) {
			return null;
		}
		Player server = team.players[3];
		return server.State == PlayerState.SERVING && server.targetReached ? server : null;
	}

	static IEnumerator Hit(Player server, float delay) {
		yield return new WaitForSeconds(delay - 0.5f);
		server.SetAnimation("scina");
		yield return new WaitForSeconds(0.5f);
		GameManager.PauseBlocked = false;
		Ball ball = server.GetTeam().ball;
		// Nothing to hit if the serve was started over meanwhile.
		if (server.State != PlayerState.SERVING || ball.isOnGround) {
			yield break;
		}
		ball.Reset();
		Ball.PlayerReadyToPlay(server);
		server.touched = true;
		Ball.Play(false);
		server.State = PlayerState.NORMAL;
		GameManager.State = GameState.NORMAL;
	}
}
