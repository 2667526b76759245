/*
 * Offers a choice once StateTime reaches zero by showing a two-button screen once.
 * TUTORIAL_SCREEN_CLOSED_2 reverts both teams, reactivates and resets the ball, starts a
 * player-team serve and goes back to Tutorial6. TUTORIAL_SCREEN_CLOSED advances to Tutorial8.
 */
using UnityEngine;

public class Tutorial7 : TutorialState, EventListener {
	public TutorialDirector director;
	bool screen1shown;
	bool screen2shown;

	Vector3 ballPos;
	Vector3 ballVel;

	public void Init(TutorialDirector dir) {
		director = dir;
		MatchLogic.Reset();
		director.LoadTexture("plansza07.png");
		Events.AddListener(EventName.TUTORIAL_SCREEN_CLOSED, this);
		Events.AddListener(EventName.TUTORIAL_SCREEN_CLOSED_2, this);
		Events.AddListener(EventName.CROSSHAIR_SHOWN, this);
		Events.AddListener(EventName.TARGET_SET, this);
	}

	public void Execute() {
		var t = director.StateTime;
		if(t >= 0 && !screen1shown) {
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
		var ball = OtherTeam.GetInstance().ball;
		switch(ev) {
		case EventName.TUTORIAL_SCREEN_CLOSED_2:
			// Ignores the close unless this instance is the director's current state.
			if(director.GetCurrentTutorial() != this) return;
			PlayerTeam.RevertPlayers();
			OtherTeam.RevertPlayers();
			ball.gameObject.SetActive(true);
			ball.Reset();
			// Tutorial6.Init calls Restart, which reverts the teams and serves again right after
			// this serve.
			PlayerTeam.Serve();
			director.SetTutorialState(new Tutorial6());
			break;
		case EventName.TUTORIAL_SCREEN_CLOSED:
			if(director.GetCurrentTutorial() != this) return;

			director.SetTutorialState(new Tutorial8());
			break;
		}
	}
}
