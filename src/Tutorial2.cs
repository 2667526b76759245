/*
 * Moves on to Tutorial3 once a crosshair target is set on PlayerTeam. The first CROSSHAIR_SHOWN
 * snapshots the ball's position and velocity. Any miss calls Reset, which restores that snapshot:
 * a target off PlayerTeam, a defense tap, a bounce off OtherTeam's half, or a hit aimed off
 * PlayerTeam.
 */
using UnityEngine;

public class Tutorial2 : TutorialState, EventListener
{
	public TutorialDirector director;
	
	bool screen2shown = false;
	
	private Vector3 ballPos;
	private Vector3 ballVel;
	
	private bool crosshairShown;
	private Player playerOnCrosshair;
	
	/// <summary>
	/// Set by the first Reset and never cleared, so the ball snapshot is taken only once, before
	/// any retry.
	/// </summary>
	private bool reseted = false;
	
	public Tutorial2 ()
	{
	}
	
	public void Init (TutorialDirector dir)
	{
		director = dir;
		MatchLogic.Reset ();
		director.LoadTexture ("plansza02.png");
		
		Events.AddListener (EventName.TUTORIAL_SCREEN_CLOSED, this);
		Events.AddListener (EventName.CROSSHAIR_SHOWN, this);
		Events.AddListener (EventName.TARGET_SET, this);
		Events.AddListener (EventName.BALL_BOUNCED, this);
		Events.AddListener (EventName.DEFENSE_TAP, this);
		Events.AddListener (EventName.PLAYER_HIT, this);
	}
	
	public void Execute ()
	{
		float time = director.StateTime;
	}
	
	public void Dispose()
	{
		Events.RemoveListener (EventName.TUTORIAL_SCREEN_CLOSED, this);
		Events.RemoveListener (EventName.CROSSHAIR_SHOWN, this);
		Events.RemoveListener (EventName.TARGET_SET, this);
		Events.RemoveListener (EventName.BALL_BOUNCED, this);
		Events.RemoveListener (EventName.DEFENSE_TAP, this);
		Events.RemoveListener (EventName.PLAYER_HIT, this);
	}
	
	public virtual void OnEvent (EventName ev, object data)
	{
		Ball ball = OtherTeam.GetInstance ().ball;
		switch (ev) {
		case EventName.TUTORIAL_SCREEN_CLOSED:
			if (director.GetCurrentTutorial() != this)
				return;
			
			screen2shown = true;
			break;
		case EventName.CROSSHAIR_SHOWN:
			if (!screen2shown && !reseted) {
				director.ShowScreen ("SPRÓBUJ", null);
				screen2shown = true;
				
				ballPos = ball.transform.position;
				ballVel = ball.GetComponent<Rigidbody>().velocity;
			}
			
			crosshairShown = true;
			playerOnCrosshair = Crosshair.GetInstance().targetPlayer;
			break;
		case EventName.TARGET_SET:
			if (!PlayerTeam.ContainsPoint (Crosshair.Target)){
				Reset ();
			} else {
				director.SetTutorialState(new Tutorial3());
			}
			break;
		case EventName.DEFENSE_TAP:
			Reset ();
			break;
		case EventName.BALL_BOUNCED:
			if (!OtherTeam.PointOnTeamsHalf(ball.bounceSpot.transform.position)){
				Reset ();
			}
			break;
		case EventName.PLAYER_HIT:
			if (!PlayerTeam.ContainsPoint(ball._GetTarget())){
				Reset ();
			}
			break;
		}
	}
	
	/// <summary>
	/// Rewinds to the snapshot: both teams are reverted, the hit count is zeroed, the ball is
	/// restored, and the crosshair is unset and pointed back at the player it last showed. If Reset
	/// runs before any snapshot exists, the ball goes to the zero vector with zero velocity.
	/// </summary>
	public void Reset(){
		Ball ball = OtherTeam.GetInstance().ball;
		
		reseted = true;
		screen2shown = false;
		crosshairShown = false;
		
		OtherTeam.RevertPlayers ();
		PlayerTeam.RevertPlayers ();
		
		director.ShowScreen ("SPRÓBUJ", null);
		
		PlayerTeam.GetInstance ().ballHits = 0;
		
		ball.Reset ();
		ball.transform.position = ballPos;
		ball.GetComponent<Rigidbody>().velocity = ballVel;
		
		Crosshair.GetInstance().targetSet = false;
		Crosshair.GetInstance().isDragging = false;
		
		// playerOnCrosshair stays null until a CROSSHAIR_SHOWN arrives, so targetTr is left
		// unchanged until then.
		if (playerOnCrosshair != null)
			Crosshair.GetInstance().targetTr = playerOnCrosshair.transform;
	}
}
