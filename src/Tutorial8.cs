/*
 * Runs the tutorial step in which the user defends against an opponent attack. Reset stages a
 * scripted rally: a serve from the user's side, a pass by the opponent at index 4 toward the
 * opponent at index 1, then a set toward the net. OnEvent steers each hit and restarts the drill
 * when the ball bounces or the user's side is hit before a defender is chosen. Once
 * DEFENSE_TARGET_SET arrives, Execute counts down 2.5 seconds and hands over to Tutorial9.
 */
using UnityEngine; using System.Collections; using System.Collections.Generic;
public class Tutorial8 : TutorialState, EventListener
{
	#region EventListener implementation

	public void OnEvent(EventName ev, object data)
	{
		Ball ball = OtherTeam.GetInstance().ball;
		switch (ev)
		{
			case EventName.TUTORIAL_SCREEN_CLOSED:
				 if(director.GetCurrentTutorial() != this) return;

				break;
			case EventName.DEFENSE_CH_SHOWN:
				// When the defense crosshair appears, a second board is loaded and shown with one
				// button, which pauses the game until it is closed.
				director.LoadTexture("plansza08a.png");
				director.ShowScreen("SPRÓBUJ", null);
				break;
			case EventName.DEFENSE_TARGET_SET:
			{
				// data is the player the user picked to defend with. The ball is re-aimed at that
				// player, and timeToNextTutorial starts the countdown that Execute uses to switch
				// steps.
				Player player = (Player) data;
				Ball.ModifyParams(true, Player.NULL, 0.7f, player.transform.position);
				Player p = ball.playerReadyToPlay;
				p.touched = true;
				p.dontCalcShot = true;
				player.defenseModifier = 10f;
				timeToNextTutorial = 2.5f;
				defenseSet = true;

				break;
			}
			case EventName.PLAYER_HIT:
			{
				Dictionary<string, object> dict = (Dictionary<string, object>) data;
				Player player = (Player) dict["player"];
				Player opp = OtherTeam.GetInstance().players[1];
				// The first hit by the opponent at index 1 is turned into the set. The ball is
				// aimed at x = Court.HALF_WIDTH - 1, z = 1.5, at the height of the opponent at
				// index 0, and replayed from opp with ballHits 1. scina then marks the attack as
				// under way.
				if(player.IsOpponent && player == opp && !wystawienieDone)
				{
					wystawienieDone = true;
					Vector3 targPos = OtherTeam.GetInstance().players[0].transform.position;
					targPos.x = Court.HALF_WIDTH - 1;
					targPos.z = 1.5f;
					Ball.ModifyParams(true, 70f, 0.9f, targPos);
					opp.touched = true;
					opp.dontCalcShot = true;
					opp.team.ballHits = 1;
					ball.Reset();
					Ball.PlayerReadyToPlay(opp);
					Ball.Play(false); 
					scina = true;
				}
				else if(player.IsOpponent && player.team.ballHits < 2) //to move first player away
				{
					OtherTeam.GetInstance().players[0].SetTargetPoint(new Vector3(Court.HALF_WIDTH - 0.5f, 0f, 4.5f), true);
				}
				else if(!player.IsOpponent && !defenseSet && scina)
				{
					Reset();
				}


				break;
			}
			case EventName.BALL_BOUNCED:
				// A bounce after the set means the attack landed, so the rally is staged again.
				if(scina)
					Reset();
				break;

		}
	}

	#endregion

	#region TutorialState implementation

	public void Init (TutorialDirector dir)
	{
		director = dir;
		MatchLogic.Reset();

		director.LoadTexture("plansza08.png");
		// Reset stages the first serve. The same seven events added below are removed in Dispose.
		Reset();
		Events.AddListener(EventName.TUTORIAL_SCREEN_CLOSED, this);
		Events.AddListener(EventName.CROSSHAIR_SHOWN, this);
		Events.AddListener(EventName.TARGET_SET, this);
		Events.AddListener(EventName.PLAYER_HIT, this);
		Events.AddListener(EventName.DEFENSE_CH_SHOWN, this);
		Events.AddListener(EventName.DEFENSE_TARGET_SET, this);
		Events.AddListener(EventName.BALL_BOUNCED, this);
	}

	public void Execute ()
	{
		float stateTime = director.StateTime;
		// From 0.2 seconds on, screen1shown lets the intro screen show once, shortly after Init.
		if(stateTime >= 0.2f && !screen1shown)
		{
			director.ShowScreen("DALEJ", null);
			screen1shown = true;
		}

		if(timeToNextTutorial > 0f)
		{
			// The decrement is divided by GameManager.TimeScale. With deltaTime 0.02 and TimeScale
			// 0.5, the timer drops by 0.04 per frame.
			timeToNextTutorial -= Time.deltaTime * 1 / GameManager.TimeScale;
			if(timeToNextTutorial <= 0f)
			{
				director.SetTutorialState(new Tutorial9());
			}
		}

	}

	public void Dispose ()
	{
		Events.RemoveListener(EventName.TUTORIAL_SCREEN_CLOSED, this);
		Events.RemoveListener(EventName.CROSSHAIR_SHOWN, this);
		Events.RemoveListener(EventName.TARGET_SET, this);
		Events.RemoveListener(EventName.PLAYER_HIT, this);
		Events.RemoveListener(EventName.DEFENSE_CH_SHOWN, this);
		Events.RemoveListener(EventName.DEFENSE_TARGET_SET, this);
		Events.RemoveListener(EventName.BALL_BOUNCED, this);

	}

	#endregion

	public TutorialDirector director;

	private bool screen1shown;
	private bool screen2shown;
	private bool wystawienieDone;
	private bool scina;
	private bool defenseSet;
	private Vector3 ballPos;
	private Vector3 ballVel;
	private float timeToNextTutorial = -1f;


	/// <summary>
	/// Rebuilds the rally from scratch and clears the three progress flags, so OnEvent treats the
	/// next hits as a fresh attempt.
	/// </summary>
	public void Reset()
	{
		PlayerTeam.RevertPlayers();
		OtherTeam.RevertPlayers();
		wystawienieDone = false;
		scina = false;
		defenseSet = false;

		Ball ball = OtherTeam.GetInstance().ball;
		ball.gameObject.SetActive(true);
		ball.Reset();
		// The ball starts 2 units up, above the user's player at index 4, who is made ready to
		// serve.
		Vector3 bPos = PlayerTeam.GetInstance().players[4].transform.position;
		bPos.y = 2f;
		ball.transform.position = bPos;


		// The serve is aimed at the opponent at index 4. That player is marked to pass toward the
		// opponent at index 1, with defenseModifier 10 and no computed shot.
		Ball.ModifyParams(true, 70f, 0.9f, OtherTeam.GetInstance().players[4].transform.position);
		Ball.PlayerReadyToPlay(PlayerTeam.GetInstance().players[4]);
		PlayerTeam.GetInstance().players[4].touched = true;
		Player receiver = OtherTeam.GetInstance().players[4];
		receiver.touched = true;
		receiver.defenseModifier = 10f;
		receiver.defenseTarget = OtherTeam.GetInstance().players[1].transform.position;
		receiver.dontCalcShot = true;
		Ball.Play(false);

		// Made after Play, this second call replaces the parameters with a target at the opponent
		// at index 1, who is prepared the same way for the next touch.
		Ball.ModifyParams(true, 70f, 0.9f, OtherTeam.GetInstance().players[1].transform.position);
		Player setter = OtherTeam.GetInstance().players[1];
		setter.touched = true;
		setter.defenseModifier = 10f;
		setter.defenseTarget = OtherTeam.GetInstance().players[1].transform.position;
		setter.dontCalcShot = true;
	}
}
