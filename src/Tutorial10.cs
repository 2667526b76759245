/*
 * Stages a scripted rally against the opposing team that the player must defend and block, then
 * moves on to Tutorial11. Init stages the rally through Reset and subscribes to eight events.
 * OnEvent sets the flags scina, defenseSet and blocked, and restages the rally on failure. Execute
 * counts down once all three flags hold.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tutorial10 : TutorialState, EventListener
{
	public TutorialDirector director;

	/// <summary>
	/// Seconds left before switching to Tutorial11; a negative value means no countdown is running.
	/// Execute arms it at 1.5, while BLOCK_STARTED and PLAYER_HIT arm it at 2.5.
	/// </summary>
	float timeToNextTutorial = -1;

	bool screen1shown = false;
	bool screen2shown = false;

	bool wystawienieDone = false;
	bool scina = false;
	bool defenseSet = false;
	bool blocked = false;

	private Vector3 ballPos;
	private Vector3 ballVel;

	public Tutorial10 ()
	{
	}

	public void Init (TutorialDirector dir)
	{
		director = dir;
		MatchLogic.Reset ();
		director.LoadTexture ("plansza10.png");

		Reset ();

		Events.AddListener (EventName.TUTORIAL_SCREEN_CLOSED, this);
		Events.AddListener (EventName.CROSSHAIR_SHOWN, this);
		Events.AddListener (EventName.TARGET_SET, this);
		Events.AddListener (EventName.PLAYER_HIT, this);
		Events.AddListener (EventName.DEFENSE_CH_SHOWN, this);
		Events.AddListener (EventName.DEFENSE_TARGET_SET, this);
		Events.AddListener (EventName.BLOCK_STARTED, this);
		Events.AddListener (EventName.BALL_BOUNCED, this);

	}

	public void Execute ()
	{
		float time = director.StateTime;

		// The < 0 test arms the countdown only once; re-arming it every frame would keep it from
		// ever reaching zero.
		if (scina && defenseSet && blocked && timeToNextTutorial < 0) {
			timeToNextTutorial = 1.5f;
		}

		if (timeToNextTutorial > 0) {
			// With GameManager.TimeScale at 0.5 and a 0.02 s frame, 0.04 s is subtracted, so a 1.5
			// s wait ends after about 38 frames.
			timeToNextTutorial -= Time.deltaTime * 1 / GameManager.TimeScale;
			if (timeToNextTutorial <= 0) {
				director.SetTutorialState (new Tutorial11());
			}
			return;
		}
	}

	public void Dispose()
	{
		Events.RemoveListener (EventName.TUTORIAL_SCREEN_CLOSED, this);
		Events.RemoveListener (EventName.CROSSHAIR_SHOWN, this);
		Events.RemoveListener (EventName.TARGET_SET, this);
		Events.RemoveListener (EventName.PLAYER_HIT, this);
		Events.RemoveListener (EventName.DEFENSE_CH_SHOWN, this);
		Events.RemoveListener (EventName.DEFENSE_TARGET_SET, this);
		Events.RemoveListener (EventName.BLOCK_STARTED, this);
		Events.RemoveListener (EventName.BALL_BOUNCED, this);
	}

	public virtual void OnEvent(EventName ev, object data){
		Ball ball = OtherTeam.GetInstance().ball;

		switch (ev) {
		case EventName.TUTORIAL_SCREEN_CLOSED:
			if (director.GetCurrentTutorial() != this)
				return;
			break;

		case EventName.DEFENSE_CH_SHOWN:
			director.ShowScreen ("SPRÓBUJ", null);
			break;

		case EventName.DEFENSE_TARGET_SET:
			// The event data must be the defending Player, or the cast throws.
			Player defender = (Player) data;

			Ball.ModifyParams (true, Player.NULL, 0.7f, defender.transform.position);

			Player readyP2 = ball.playerReadyToPlay;
			readyP2.touched = true;
			readyP2.dontCalcShot = true;

			defender.defenseModifier = 10;

			defenseSet = true;

			break;

		case EventName.BLOCK_STARTED:
			blocked = true;
			if (scina && defenseSet) {
				timeToNextTutorial = 2.5f;
			}
			break;

		case EventName.PLAYER_HIT:
			// Expects a dictionary holding a Player under "player" and a bool under "isBlocked".
			Dictionary<string, object> dataDict = (Dictionary<string, object>)data;
			Player player = (Player)dataDict ["player"];
			bool isBlocked = (bool)dataDict ["isBlocked"];

			Player firstPlayer = OtherTeam.GetInstance().players[1];

			// Runs once per staging, when OtherTeam's players[1] hits. The ball is relaunched by
			// that player toward x = Court.HALF_WIDTH - 1, z = 1.5 at players[0]'s height, the
			// team's ballHits is set to 1, and scina becomes true.
			if (player.IsOpponent && player == firstPlayer && !wystawienieDone) {
				wystawienieDone = true;

				Vector3 destPos = OtherTeam.GetInstance().players[0].transform.position;
				destPos.x = Court.HALF_WIDTH-1;
				destPos.z = 1.5f;
				
				Ball.ModifyParams (true, 70, 0.9f, destPos);

				firstPlayer.touched = true;
				firstPlayer.dontCalcShot = true;
				firstPlayer.team.ballHits = 1;

				ball.Reset();
				Ball.PlayerReadyToPlay (firstPlayer);
				Ball.Play(false);

				scina = true;
			}
			else if (player.IsOpponent && player.team.ballHits < 2) {
				OtherTeam.GetInstance().players[0].SetTargetPoint(new Vector3(Court.HALF_WIDTH-0.5f,0,4.5f), true);
			} else if (!player.IsOpponent && scina) {
				// After scina, a touch by the player's side restages the rally unless both a
				// defense target and a block have happened; if both have, the countdown restarts
				// at 2.5 s.
				if (!defenseSet || !blocked) {
					Reset();
				} else {
					if (blocked || isBlocked) {
						if (defenseSet) {
							timeToNextTutorial = 2.5f;
						}
					}
				}
			}

			break;

		case EventName.BALL_BOUNCED:
			// Bounces that come before scina is set are ignored.
			if (scina) {
				Reset();
			}
			break;
		}
	}

	public void Reset(){
		PlayerTeam.RevertPlayers ();
		OtherTeam.RevertPlayers ();

		wystawienieDone = false;
		scina = false;
		defenseSet = false;
		blocked = false;

		Ball ball = OtherTeam.GetInstance().ball;
		ball.gameObject.SetActive (true);
		ball.Reset ();

		Vector3 ballPos = PlayerTeam.GetInstance().players[4].transform.position;
		ballPos.y = 2;
		ball.transform.position = ballPos;

		Ball.ModifyParams (true, 70, 0.9f, OtherTeam.GetInstance().players[4].transform.position);

		Player firstPlayer = PlayerTeam.GetInstance().players[4];
		Ball.PlayerReadyToPlay (firstPlayer);
		firstPlayer.touched = true;

		Player p2 = OtherTeam.GetInstance().players[4];
		p2.touched = true;
		p2.defenseModifier = 10;
		p2.defenseTarget = OtherTeam.GetInstance().players [1].transform.position;
		p2.dontCalcShot = true;
		
		// Ball.Play falls between two ModifyParams calls: the one toward OtherTeam players[4] is
		// in place when play starts, and the one toward players[1] is set after it.
		Ball.Play (false);

		Ball.ModifyParams (true, 70, 0.9f, OtherTeam.GetInstance().players[1].transform.position);
		Player p1 = OtherTeam.GetInstance().players[1];

		p1.touched = true;
		p1.defenseModifier = 10;
		p1.defenseTarget = OtherTeam.GetInstance().players [1].transform.position;
		p1.dontCalcShot = true;
	}
}
