using UnityEngine;

/// <summary>
/// The human side, on the negative z half. Its players play the ball where the player aims
/// (Crosshair, CrosshairServe); its front row blocks by itself when an opponent spikes.
/// </summary>
public class PlayerTeam : BaseTeam
{
	static PlayerTeam instance;

	/// <summary>
	/// The first one to wake is kept; a later copy destroys its GameObject.
	/// </summary>
	void Awake() {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy(gameObject);
		}
	}

	protected override void Start() {
		base.Start();
		// OtherTeam's positions turned half round about the centre of the court.
		basePositions = new Vector3[] {
			new Vector3(-2.3f, .1f, -3.1f),
			new Vector3(0, .1f, -2.2f),
			new Vector3(2.3f, 0.1f, -3.1f),
			new Vector3(2.16f, 0.1f, -6.1f),
			new Vector3(0, .1f, -6.4f),
			new Vector3(-2.16f, .1f, -6.1f)
		};
		bounds = new Bounds(new Vector3(0, 0, -(Court.HALF_HEIGHT / 2 + Ball.BounceSpotScale.x * .3f)), Vector3.zero);
		bounds.extents = new Vector3(Court.HALF_WIDTH + Ball.BounceSpotScale.x * .6f, 20, Court.HALF_HEIGHT / 2 + Ball.BounceSpotScale.x * .3f);
		boundsHalf = new Bounds(new Vector3(0, 0, -Court.HEIGHT), Vector3.zero);
		boundsHalf.extents = new Vector3(Court.WIDTH * 2, 20, Court.HEIGHT);

		Match match = GameControl.CurrentPlayerMatchToBePlayed();
		if (match != null) {
			Team team = match.teamA.id == GameControl.playerTeamId ? match.teamA : match.teamB;
			SetColors(team.shirt, team.pants, team.arms);
			statServe = team.ServeLogicLevel();
			statDefense = team.DefenseLogicLevel();
			statAttack = team.AttackLogicLevel();
			statBlock = team.BlockLogicLevel();
			SetPlayerNames(team.names);
			SetPlayerStats();
			countryName = team.state;
		}
		// Any of the six may be sent to a defence spot.
		foreach (Player p in players) {
			CrosshairsDefense.AllowForPlayer(p);
		}
	}

	/// <summary>
	/// OtherTeam's block, mirrored: while the ball is on its way to the opponent, the front row
	/// blocks when an opponent front-row player is spiking and the ball is at most 0.5 s from him.
	/// </summary>
	protected override void Update() {
		base.Update();
		if (boundsHalf.Contains(ball._GetTarget())) {
			return;
		}
		bool opponentScina = false;
		for (int i = 0; i < 3; i++) {
			string anim = OtherTeam.GetInstance().players[i].skeleton.AnimationName;
			if (anim != null && anim.StartsWith("scina")) {
				opponentScina = true;
				break;
			}
		}
		if (opponentScina && Ball.TimeLeftToHit() <= 0.5f) {
			_Block();
		}
	}

	/// <summary>
	/// The defence markers follow the rotation.
	/// </summary>
	public override void _SwitchPlayers() {
		base._SwitchPlayers();
		CrosshairsDefense.SwitchPlayers();
	}

	public static PlayerTeam GetInstance() {
		return instance;
	}

	public static void Serve() {
		instance._Serve();
	}

	public static void ResetPlayers() {
		instance._ResetPlayers();
	}

	public static void SwitchPlayers() {
		instance._SwitchPlayers();
	}

	public static void RevertPlayers() {
		instance._RevertPlayers();
	}

	public static bool ContainsPoint(Vector3 point) {
		return instance._ContainsPoint(point);
	}
}
