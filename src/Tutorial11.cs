/*
 * Shows the "ZAKOŃCZ" screen once from Execute. When this state's screen is closed, OnEvent hides
 * the director, resets match logic and time scale, and loads MainMenuScene.
 */
using UnityEngine;

public class Tutorial11 : TutorialState, EventListener
{
	public TutorialDirector director;
	
	bool screen1shown = false;
	bool screen2shown = false;
	
	private Vector3 ballPos;
	private Vector3 ballVel;
	
	public Tutorial11 ()
	{
	}
	
	public void Init (TutorialDirector dir)
	{
		director = dir;
		MatchLogic.Reset ();
		director.LoadTexture ("plansza11.png");
		
		Events.AddListener (EventName.TUTORIAL_SCREEN_CLOSED, this);
		Events.AddListener (EventName.TUTORIAL_SCREEN_CLOSED_2, this);

	}
	
	public void Execute ()
	{
		float time = director.StateTime;
		
		if (time >= 0) {
			// screen1shown keeps the screen from being shown again on later frames.
			if (!screen1shown) {
				director.ShowScreen ("ZAKOŃCZ", null);
				screen1shown = true;
			}
		}
	}
	
	public void Dispose()
	{
		Events.RemoveListener (EventName.TUTORIAL_SCREEN_CLOSED, this);
		Events.RemoveListener (EventName.TUTORIAL_SCREEN_CLOSED_2, this);
	}
	
	public virtual void OnEvent(EventName ev, object data){
		switch (ev) {
		case EventName.TUTORIAL_SCREEN_CLOSED_2:
			// TUTORIAL_SCREEN_CLOSED_2 is subscribed to but leads to no action in either case.
			if (director.GetCurrentTutorial() != this)
				return;
			break;

		case EventName.TUTORIAL_SCREEN_CLOSED:
			if (director.GetCurrentTutorial() != this)
				return;

			director.gameObject.SetActive(false);
			MatchLogic.Reset ();
			GameManager.ResetTimeScale ();
			Application.LoadLevel("MainMenuScene");
			break;
		}
	}
}
