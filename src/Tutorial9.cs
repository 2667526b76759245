/*
 * Shows a between-steps screen with two buttons and routes the choice: TUTORIAL_SCREEN_CLOSED_2
 * repeats Tutorial8, and TUTORIAL_SCREEN_CLOSED advances to Tutorial10.
 */
using UnityEngine; using System.Collections; using System.Collections.Generic;
public class Tutorial9 : TutorialState, EventListener
{
	#region EventListener implementation

	public void OnEvent(EventName ev, object data)
	{
		switch (ev)
		{
			case EventName.TUTORIAL_SCREEN_CLOSED_2:
				 // Each close event carries no sender check, so the guard stops a listener that is
				 // no longer the director's current step from switching states.
				 if(director.GetCurrentTutorial() != this) return;
				director.SetTutorialState(new Tutorial8());
				break;
			case EventName.TUTORIAL_SCREEN_CLOSED:
				 if(director.GetCurrentTutorial() != this) return;
				director.SetTutorialState(new Tutorial10());

				break;
		}
	}

	#endregion

	#region TutorialState implementation

	public void Init (TutorialDirector dir)
	{
		director = dir;
		MatchLogic.Reset();

		director.LoadTexture("plansza09.png");
		Events.AddListener(EventName.TUTORIAL_SCREEN_CLOSED, this);
		Events.AddListener(EventName.TUTORIAL_SCREEN_CLOSED_2, this);
		Events.AddListener(EventName.CROSSHAIR_SHOWN, this);
		Events.AddListener(EventName.TARGET_SET, this);

	}

	public void Execute ()
	{
		float stateTime = director.StateTime;
		// stateTime is reset to 0 on entry, so the screen appears on the first Execute.
		if(stateTime >= 0f && !screen1shown)
		{
			director.ShowScreen("DALEJ", "POWTÓRZ");
			screen1shown = true;
		}
		
	}

	public void Dispose ()
	{
		Events.RemoveListener(EventName.TUTORIAL_SCREEN_CLOSED, this);
		Events.RemoveListener(EventName.TUTORIAL_SCREEN_CLOSED_2, this);
		Events.RemoveListener(EventName.CROSSHAIR_SHOWN, this);
		Events.RemoveListener(EventName.TARGET_SET, this);
	}

	#endregion
	
	public TutorialDirector director;

	private bool screen1shown;
	private bool screen2shown;
	private Vector3 ballPos;
	private Vector3 ballVel;
}
