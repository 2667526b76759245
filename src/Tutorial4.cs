/*
 * Drives one aiming step of the tutorial as an event-driven state. Init resets the match, loads
 * its board texture and subscribes six events, and Dispose removes the same six. Each crosshair
 * appearance snapshots the ball and the targeted player. A target or bounce outside the opponent's
 * area, or a score by any other side, calls Reset to replay that snapshot. A bounce inside the
 * opponent's area or a player-team score switches the director to Tutorial5.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tutorial4 : TutorialState, EventListener {
	public TutorialDirector director;
	bool screen2shown;
	bool crosshairShown;

	Vector3 ballPos;
	Vector3 ballVel;
	Dictionary<string, object> hitParams;
	Player playerOnCrosshair;

	public void Init(TutorialDirector dir) {
		director = dir;
		MatchLogic.Reset();
		director.LoadTexture("plansza04.png");
		Events.AddListener(EventName.TUTORIAL_SCREEN_CLOSED, this);
		Events.AddListener(EventName.CROSSHAIR_SHOWN, this);
		Events.AddListener(EventName.TARGET_SET, this);
		Events.AddListener(EventName.SCORE_CHANGED, this);
		Events.AddListener(EventName.PLAYER_HIT, this);
		Events.AddListener(EventName.BALL_BOUNCED, this);
	}

	public void Execute() {
		var t = director.StateTime;
	}

	public void Dispose() {
		Events.RemoveListener(EventName.TUTORIAL_SCREEN_CLOSED, this);
		Events.RemoveListener(EventName.CROSSHAIR_SHOWN, this);
		Events.RemoveListener(EventName.TARGET_SET, this);
		Events.RemoveListener(EventName.SCORE_CHANGED, this);
		Events.RemoveListener(EventName.PLAYER_HIT, this);
		Events.RemoveListener(EventName.BALL_BOUNCED, this);
	}

	public virtual void OnEvent(EventName ev, object data) {
		Debugger.Log(this + " event " + ev);
		Debugger.Log("crosshairshown: " + crosshairShown +  ", screenshown: " + screen2shown);
		// The ball is fetched from the OtherTeam singleton before the switch, because several
		// cases read its position or bounce spot.
		var ball = OtherTeam.GetInstance().ball;
		switch(ev) {
		case EventName.TUTORIAL_SCREEN_CLOSED:
			if(director.GetCurrentTutorial() != this) return;
			break;
		case EventName.PLAYER_HIT:
			if(hitParams == null) {
				Debugger.Log("ustawiam hitparams");
				hitParams = new Dictionary<string, object>();
			 Dictionary<string, object> dict = (Dictionary<string, object>)data;
				foreach(var key in dict.Keys) {
					hitParams[key] = dict[key];
				}
			}
			break;
		case EventName.CROSSHAIR_SHOWN:
			if(!screen2shown) {
				director.ShowScreen("SPRÓBUJ");
				screen2shown = true;
			}
			// The snapshot is retaken on every CROSSHAIR_SHOWN, so Reset rewinds to the latest
			// crosshair appearance, not to the start of the step.
			ballPos = ball.transform.position;
			ballVel = ball.GetComponent<Rigidbody>().velocity;
			crosshairShown = true;
			playerOnCrosshair = Crosshair.GetInstance().targetPlayer;
			break;
		case EventName.TARGET_SET:
			// A target is judged only after a crosshair has been shown. Reset clears
			// crosshairShown, so a TARGET_SET that comes before the next crosshair is ignored.
			if(crosshairShown) {
				if(!OtherTeam.ContainsPoint(Crosshair.Target)) Reset();
			}
			break;
		case EventName.BALL_BOUNCED:
			if(!OtherTeam.ContainsPoint(ball.bounceSpot.transform.position)) {
				Reset();
			} else {
				director.SetTutorialState(new Tutorial5());
			}
			break;
		case EventName.SCORE_CHANGED:
			// Compares by reference: only the PlayerTeam instance advances the step, and any other
			// data, null included, rewinds it.
			if(data == PlayerTeam.GetInstance()) {
				director.SetTutorialState(new Tutorial5());
			} else {
				Reset();
			}
			break;
		}
	}

	public void Reset() {
		var ball = OtherTeam.GetInstance().ball;
		director.ShowScreen("SPRÓBUJ");
		screen2shown = true;
		crosshairShown = false;
		PlayerTeam.GetInstance().ballHits = 1;
		ball.Reset();
		ball.transform.position = ballPos;
		ball.GetComponent<Rigidbody>().velocity = ballVel;
		Crosshair.GetInstance().targetSet = false;
		Crosshair.GetInstance().isDragging = false;
		// playerOnCrosshair stays null until the first CROSSHAIR_SHOWN, so an earlier Reset leaves
		// the crosshair's target transform unchanged.
		if(playerOnCrosshair != null) {
			Crosshair.GetInstance().targetTr = playerOnCrosshair.transform;
		}
	}
}
