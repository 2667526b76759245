/*
 * First tutorial step: it resets the match and shows an intro screen shortly after the state
 * starts. When that screen closes, the opponent serves and control passes to Tutorial2. Init
 * subscribes three listeners, and Dispose must remove the same three; only the screen-closed event
 * is acted on.
 */
using UnityEngine;

public class Tutorial1 : TutorialState, EventListener {

    public TutorialDirector director;
    private bool screen1shown;
    private bool screen2shown;
    private Vector3 ballPos;
    private Vector3 ballVel;

    public void Init(TutorialDirector dir) {
        director = dir;
        MatchLogic.Reset();
        director.LoadTexture("plansza01.png");

        Events.AddListener(EventName.TUTORIAL_SCREEN_CLOSED, this);
        Events.AddListener(EventName.CROSSHAIR_SHOWN, this);
        Events.AddListener(EventName.TARGET_SET, this);
    }

    public void Execute() {
        float t = director.StateTime;
        // The screen opens once, on the first frame from 0.2 seconds of state time on.
        if (t >= 0.2f && !screen1shown) {
            director.ShowScreen("DALEJ", null);
            screen1shown = true;
        }
    }

    public void Dispose() {
        Events.RemoveListener(EventName.TUTORIAL_SCREEN_CLOSED, this);
        Events.RemoveListener(EventName.CROSSHAIR_SHOWN, this);
        Events.RemoveListener(EventName.TARGET_SET, this);
    }

    public virtual void OnEvent(EventName ev, object data) {
        switch (ev) {
            case EventName.TUTORIAL_SCREEN_CLOSED:
                // Ignores the close event once another tutorial state is current, or before this
                // step's screen was shown.
                if (director.GetCurrentTutorial() != this) return;
                if (screen1shown) {
                    OtherTeam.GetInstance().ball.gameObject.SetActive(true);
                    OtherTeam.GetInstance().ball.Reset();
                    // Parameters are set before OtherTeam.Serve is called; the target is the
                    // position of the player at index 4 of the player team.
                    Ball.ModifyParams(true, 70f, 0.9f, PlayerTeam.GetInstance().players[4].transform.position);
                    OtherTeam.Serve();
                    director.SetTutorialState(new Tutorial2());
                }
                break;
        }
    }
}
