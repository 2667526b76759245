/*
 * Offers a choice once StateTime reaches zero by showing a two-button screen, then branches on
 * which close event arrives. TUTORIAL_SCREEN_CLOSED_2 rebuilds the court, sets the ball parameters
 * toward player index 4 of the player team, has the other team serve and returns to Tutorial2.
 * TUTORIAL_SCREEN_CLOSED advances to Tutorial6.
 */
using UnityEngine;

public class Tutorial5 : TutorialState, EventListener {
	public TutorialDirector director;
	bool screen1shown;
	bool screen2shown;

	Vector3 ballPos;
	Vector3 ballVel;

	public void Init(TutorialDirector dir) {
		director = dir;
		MatchLogic.Reset();
		director.LoadTexture("plansza05.png");
		Events.AddListener(EventName.TUTORIAL_SCREEN_CLOSED, this);
		Events.AddListener(EventName.TUTORIAL_SCREEN_CLOSED_2, this);
		Events.AddListener(EventName.CROSSHAIR_SHOWN, this);
		Events.AddListener(EventName.TARGET_SET, this);
	}

	public void Execute() {
		var t = director.StateTime;
		// screen1shown makes this a one-shot check: the screen appears on the first frame with t
		// >= 0 and never again for this instance.
		if(t >= 0 && !screen1shown){
			director.ShowScreen("DALEJ","POWTÓRZ");
			screen1shown = true;
		}
	}

	public void Dispose() {
		Events.RemoveListener(EventName.TUTORIAL_SCREEN_CLOSED, this);
		Events.RemoveListener(EventName.TUTORIAL_SCREEN_CLOSED_2, this);
		Events.RemoveListener(EventName.CROSSHAIR_SHOWN, this);
		Events.RemoveListener(EventName.TARGET_SET, this);
	}

	public virtual void OnEvent(EventName ev, object data) {
		switch(ev) {
		case EventName.TUTORIAL_SCREEN_CLOSED_2:
			// Ignores the close unless this instance is the director's current state.
			if(director.GetCurrentTutorial() != this) return;
			PlayerTeam.RevertPlayers();
			OtherTeam.RevertPlayers();
			OtherTeam.GetInstance().ball.gameObject.SetActive(true);
			OtherTeam.GetInstance().ball.Reset();
			Ball.ModifyParams(true, 70f, 0.9f, PlayerTeam.GetInstance().players[4].transform.position);
			OtherTeam.Serve();
			director.SetTutorialState(new Tutorial2());
			break;
		case EventName.TUTORIAL_SCREEN_CLOSED:
			if(director.GetCurrentTutorial() != this) return;
			director.SetTutorialState(new Tutorial6());
			break;
		}
	}
}
