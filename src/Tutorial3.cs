/*
 * Works like Tutorial2 with a stricter target: the crosshair target must lie on PlayerTeam and
 * have a z of at least -3, and any ball bounce counts as a miss. The first CROSSHAIR_SHOWN
 * snapshots the ball's position and velocity. Each miss calls Reset to restore that snapshot, and
 * a valid target moves on to Tutorial4.
 */
using UnityEngine;

public class Tutorial3 : TutorialState, EventListener
{
	public TutorialDirector director;
	
	bool screen2shown = false;
	bool crosshairShown = false;
	
	private bool listenersAdded;
	private Vector3 ballPos;
	private Vector3 ballVel;
	
	private Player playerOnCrosshair;
	
	private bool reseted = false;
	
	public Tutorial3 ()
	{
	}
	
	public void Init (TutorialDirector dir)
	{
		director = dir;
		MatchLogic.Reset ();
		director.LoadTexture ("plansza03.png");
		
		Events.AddListener (EventName.TUTORIAL_SCREEN_CLOSED, this);
		Events.AddListener (EventName.CROSSHAIR_SHOWN, this);
		Events.AddListener (EventName.TARGET_SET, this);
		Events.AddListener (EventName.BALL_BOUNCED, this);
		Events.AddListener (EventName.DEFENSE_TAP, this);
		Events.AddListener (EventName.PLAYER_HIT, this);
		
		listenersAdded = true;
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
		Ball ball = OtherTeam.GetInstance().ball;
		switch (ev) {
		case EventName.TUTORIAL_SCREEN_CLOSED:
			if (director.GetCurrentTutorial() != this)
				return;
			
			break;
		case EventName.CROSSHAIR_SHOWN:
			// The snapshot is taken only on the first crosshair of this step. Reset sets reseted
			// permanently, so every retry rewinds to that same moment.
			if (!screen2shown && !crosshairShown && !reseted) {
				director.ShowScreen ("SPRÓBUJ", null);
				screen2shown = true;
				
				ballPos = ball.transform.position;
				ballVel = ball.GetComponent<Rigidbody>().velocity;
			}
			
			crosshairShown = true;
			playerOnCrosshair = Crosshair.GetInstance().targetPlayer;
			break;
		case EventName.TARGET_SET:
			bool isOnTeam = PlayerTeam.ContainsPoint(Crosshair.Target);
			// For example, a target on PlayerTeam at z = -2 passes, while one at z = -4 causes a
			// reset.
			if (!isOnTeam || !(Crosshair.Target.z >= -3)){
				Reset ();
			}
			else{
				director.SetTutorialState(new Tutorial4());
			}
			break;
		case EventName.BALL_BOUNCED:
			// Any bounce restages the step here, wherever it lands.
			Reset ();
			break;
		case EventName.DEFENSE_TAP:
			Reset ();
			break;
		case EventName.PLAYER_HIT:
			if (!PlayerTeam.ContainsPoint(ball._GetTarget())){
				Reset ();
			}
			break;
		}
	}
	
	/// <summary>
	/// Restores the snapshot, zeroes PlayerTeam's ballHits and clears the crosshair. If no snapshot
	/// exists yet, the ball is placed at the zero vector with zero velocity.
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
		
		if (playerOnCrosshair != null)
			Crosshair.GetInstance().targetTr = playerOnCrosshair.transform;
	}
}
