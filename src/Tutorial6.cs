/*
 * Runs a serving exercise. Restart reverts both teams, resets the ball, starts a player-team serve
 * and shows a retry screen. alreadyServed becomes true only when a serve target lands in the
 * opponent's area. After that, a bounce outside it or a non-player score restarts the attempt, and
 * SERVE_TAP restarts it at any time. A player-team score, or a hit by an opponent, arms a
 * one-second countdown that Execute runs down before switching to Tutorial7.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tutorial6 : TutorialState, EventListener {
	public TutorialDirector director;
	bool screen1shown;
	bool screen2shown;
	bool crosshairShown;
	bool alreadyServed;

	Vector3 ballPos;
	Vector3 ballVel;

	public void Init(TutorialDirector dir) {
		director = dir;
		MatchLogic.Reset();
		director.LoadTexture("plansza06.png");
		Events.AddListener(EventName.TUTORIAL_SCREEN_CLOSED, this);
		Events.AddListener(EventName.TARGET_SET, this);
		Events.AddListener(EventName.BALL_BOUNCED, this);
		Events.AddListener(EventName.SERVE_TAP, this);
		Events.AddListener(EventName.PLAYER_HIT, this);
		Events.AddListener(EventName.SCORE_CHANGED, this);
		Restart();
	}

	/// <summary>
	/// The value -1 means no countdown is pending; Execute counts down only while the value is
	/// positive.
	/// </summary>
	float timeToNextTutorial = -1;

	public void Execute() {
		var t = director.StateTime;
		if(timeToNextTutorial > 0) {
			// Divides by GameManager.TimeScale. For example, with deltaTime 0.02 and TimeScale
			// 0.5, each frame subtracts 0.04.
			timeToNextTutorial -= Time.deltaTime * 1/GameManager.TimeScale;
			if(timeToNextTutorial <= 0) {
				director.SetTutorialState(new Tutorial7());
			}
		}
	}

	public void Dispose() {
		Events.RemoveListener(EventName.TUTORIAL_SCREEN_CLOSED, this);
		Events.RemoveListener(EventName.TARGET_SET, this);
		Events.RemoveListener(EventName.BALL_BOUNCED, this);
		Events.RemoveListener(EventName.SERVE_TAP, this);
		Events.RemoveListener(EventName.PLAYER_HIT, this);
		Events.RemoveListener(EventName.SCORE_CHANGED, this);
	}

	public virtual void OnEvent(EventName ev, object data) {
		Debugger.Log(ev + " alreadyServ " + alreadyServed);
		Ball ball = OtherTeam.GetInstance().ball;
		switch(ev) {
		case EventName.TUTORIAL_SCREEN_CLOSED:
			if(director.GetCurrentTutorial() != this) return;
			crosshairShown = false;
			break;
		case EventName.TARGET_SET:
			if(!OtherTeam.ContainsPoint(CrosshairServe.Target)) {
				Restart();
			} else {
				alreadyServed = true;
			}
			break;
		case EventName.BALL_BOUNCED:
			// Bounces before a valid serve target is set are ignored.
			if(alreadyServed) {
				if(!OtherTeam.ContainsPoint(ball.bounceSpot.transform.position)) {
					Restart();
				}
			}
			break;
		case EventName.SERVE_TAP:
			Restart();
			break;
		case EventName.SCORE_CHANGED:
			
			if(data == PlayerTeam.GetInstance()) {
				// A later qualifying event sets the countdown back to 1, which delays the switch.
				timeToNextTutorial = 1f;
			} else if(alreadyServed) {
				Restart();
			}
			break;
		case EventName.PLAYER_HIT:
			var dict = (Dictionary<string, object>)data;
			// The cast and lookup expect a dictionary holding a Player under "player", and throw
			// otherwise.
			var player = (Player)dict["player"];
			if(player.IsOpponent) {
				timeToNextTutorial = 1f;
			}
			break;
		}
	}

	public void Restart() {
		Debugger.Log("RESTART");
		PlayerTeam.RevertPlayers();
		OtherTeam.RevertPlayers();
		OtherTeam.GetInstance().ball.gameObject.SetActive(true);
		OtherTeam.GetInstance().ball.Reset();
		PlayerTeam.Serve();
		director.ShowScreen("SPRÓBUJ");
		screen2shown = true;
		alreadyServed = false;
	}
}
