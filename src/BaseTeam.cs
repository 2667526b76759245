using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One side of the net: the six Player objects on court (its children; 0-2 front row, 3-5 back
/// row, aligned with basePositions, players[3] serves) and the twelve BasePlayers of the roster.
/// Between rallies the players walk back to their base positions; during a rally the team takes
/// defence positions after every hit (front row to the net while the ball is on the other side).
/// </summary>
public class BaseTeam : MonoBehaviour, EventListener
{
	/// <summary>
	/// Position codes of the twelve names in Team.names: starters, then reserves.
	/// </summary>
	static readonly string[] POSITIONS = { "AL", "AS", "AP", "OL", "OS", "OP", "R1", "R2", "R3", "R4", "R5", "R6" };
	/// <summary>
	/// Distance from the net at which the front row waits to block.
	/// </summary>
	const float NET_SPOT = 0.9f;

	public Ball ball;
	public Player[] players;
	public BasePlayer[] playersAll;
	public Player playerToHit;
	public int ballHits;
	public int challengeCount = 2;
	public int changesInPlayers = 6;
	/// <summary>
	/// Substitutions made this set and those queued for the next dead ball: key the row going off,
	/// value the row coming on.
	/// </summary>
	public BiDictionary<int, int> playersAfterChanges = new BiDictionary<int, int>();
	public BiDictionary<int, int> playersWaitingForChanges = new BiDictionary<int, int>();
	public TeamState state;
	/// <summary>
	/// The team's court with a margin for the ball: a ball landing inside is "in".
	/// </summary>
	public Bounds bounds;
	/// <summary>
	/// Everything on the team's side of the net.
	/// </summary>
	public Bounds boundsHalf;
	public Vector3[] basePositions;
	public Color cshirt, cpants, carms;
	/// <summary>
	/// Sum of the qualities of the team's touches in the current possession (0-3).
	/// </summary>
	public float actionQuality;
	public float lastShotQuality;
	public float qualModifier, S0, S1, S2, S00, X, X1, X2, J1, J2, J3, JS;
	public float statServe = 0.5f, statDefense = 0.5f, statAttack = 0.5f, statBlock = 0.5f;
	public string countryName;

	public float _StatServe { get { return statServe; } }
	public float _StatDefense { get { return statDefense; } }
	public float _StatAttack { get { return statAttack; } }
	public float _StatBlock { get { return statBlock; } }

	protected virtual void Start() {
		if (playersAll == null || playersAll.Length != POSITIONS.Length) {
			SetPlayerNames(new Dictionary<string, string>());
			SetPlayerStats();
		}
		for (int i = 0; i < players.Length; i++) {
			players[i].positionOnArray = i;
		}
		Events.AddListener(EventName.PLAYER_HIT, this);
		Events.AddListener(EventName.BALL_BOUNCED, this);
	}

	protected virtual void Update() { }

	public virtual void OnEvent(EventName ev, object data) {
		switch (ev) {
		case EventName.PLAYER_HIT:
			state = TeamState.PLAYING;
			_Defend(ball._GetTarget());
			break;
		case EventName.BALL_BOUNCED:
			state = TeamState.GATHERING;
			playerToHit = null;
			_RevertPlayers();
			break;
		}
	}

	/// <summary>
	/// Positions for a ball heading to ballTarget: a player given a defence spot goes there; while
	/// the ball is on the other side the front row goes to the net, the others to their base
	/// positions. The player who will hit, blockers and the server keep what they are doing.
	/// </summary>
	public virtual void _Defend(Vector3 ballTarget) {
		bool comingHere = _PointOnTeamsHalf(ballTarget);
		float side = Mathf.Sign(bounds.center.z);
		for (int i = 0; i < players.Length; i++) {
			Player p = players[i];
			if (p == playerToHit || p.State == PlayerState.BLOCKING || p.State == PlayerState.SERVING) {
				continue;
			}
			if (p.defenseTarget.x != Player.NULL) {
				p.SetTargetPoint(p.defenseTarget, true);
			} else if (!comingHere && i < 3) {
				p.State = PlayerState.NORMAL;
				p.SetTargetPoint(new Vector3(basePositions[i].x, 0, side * NET_SPOT), true);
			} else {
				p.RevertPosition();
			}
		}
	}

	public virtual void CalcAutoHit(Dictionary<string, object> hitParams) { }

	public virtual string GetName() {
		return "Player";
	}

	/// <summary>
	/// Kit colours as "RRGGBB".
	/// </summary>
	public void SetColors(string shirt, string pants, string arms) {
		cshirt = GameUtils.HexToColor(shirt);
		cpants = GameUtils.HexToColor(pants);
		carms = GameUtils.HexToColor(arms);
		foreach (Player p in players) {
			p.SetColors(cshirt, cpants, carms);
		}
	}

	/// <summary>
	/// Builds the roster of twelve from the names keyed by position code (a missing name shows its
	/// code); the first six are on court.
	/// </summary>
	public void SetPlayerNames(Dictionary<string, string> names) {
		playersAll = new BasePlayer[POSITIONS.Length];
		for (int i = 0; i < POSITIONS.Length; i++) {
			string name;
			if (names == null || !names.TryGetValue(POSITIONS[i], out name)) {
				name = POSITIONS[i];
			}
			playersAll[i] = new BasePlayer();
			playersAll[i].PlayerName = name;
			playersAll[i].ReservePlayer = i >= players.Length;
		}
		for (int i = 0; i < players.Length; i++) {
			players[i].playerName = playersAll[i].PlayerName;
			ShowName(players[i]);
		}
	}

	/// <summary>
	/// Fresh statistics for the roster; each starter's Player carries his.
	/// </summary>
	public void SetPlayerStats() {
		foreach (BasePlayer bp in playersAll) {
			bp.Stats = new Stats();
		}
		for (int i = 0; i < players.Length; i++) {
			players[i].Stats = playersAll[i].Stats;
		}
	}

	static void ShowName(Player p) {
		if (p.playerNameObj != null) {
			p.playerNameObj.GetComponent<TextMesh>().text = p.playerName;
		}
	}

	public BaseTeam GetOtherTeam() {
		if (this is OtherTeam) {
			return PlayerTeam.GetInstance();
		}
		return OtherTeam.GetInstance();
	}

	public bool _PointOnTeamsHalf(Vector3 point) {
		return boundsHalf.Contains(point);
	}

	public bool _ContainsPoint(Vector3 point) {
		return bounds.Contains(point);
	}

	/// <summary>
	/// Back-row players defend.
	/// </summary>
	public bool _IsDefender(Player player) {
		return System.Array.IndexOf(players, player) >= 3;
	}

	public Player _FindClosestPlayer(Vector3 pos) {
		return _FindClosestPlayer(pos, null);
	}

	/// <summary>
	/// The player nearest to pos along the ground, less his defenseModifier.
	/// </summary>
	public Player _FindClosestPlayer(Vector3 pos, Player except) {
		Player best = null;
		float bestScore = float.MaxValue;
		foreach (Player p in players) {
			if (p == except) {
				continue;
			}
			float score = new Vector2(p.x - pos.x, p.y - pos.z).magnitude - p.defenseModifier;
			if (score < bestScore) {
				bestScore = score;
				best = p;
			}
		}
		return best;
	}

	public void _RevertPlayers() {
		foreach (Player p in players) {
			p.RevertPosition();
		}
	}

	/// <summary>
	/// Rotation after winning the other team's serve: each player moves one place on (back right
	/// to back middle, front right to back right, ...), so players[i] takes players[i - 1]'s turn.
	/// </summary>
	public virtual void _SwitchPlayers() {
		Player last = players[players.Length - 1];
		for (int i = players.Length - 1; i > 0; i--) {
			players[i] = players[i - 1];
		}
		players[0] = last;
		for (int i = 0; i < players.Length; i++) {
			players[i].positionOnArray = i;
			players[i].BasePos = new Vector3(basePositions[i].x, players[i].transform.position.y, basePositions[i].z);
		}
		_RevertPlayers();
	}

	/// <summary>
	/// Opponents are always ready to play the ball; the player's side gets ready by aiming.
	/// </summary>
	public void _ClearPlayersTouched() {
		foreach (Player p in players) {
			p.touched = p.IsOpponent;
		}
	}

	/// <summary>
	/// Starts a rally: both teams gather with cleared touches and aims, and players[3] walks to
	/// the service spot behind the end line holding the ball. Player.TargetReached then lets him
	/// serve (the opponent) or wait for the serve tap (the player).
	/// </summary>
	public void _Serve() {
		BaseTeam other = GetOtherTeam();
		foreach (BaseTeam t in new BaseTeam[] { this, other }) {
			t.state = TeamState.GATHERING;
			t.ballHits = 0;
			t.playerToHit = null;
			t._ClearPlayersTouched();
			foreach (Player p in t.players) {
				if (p.State == PlayerState.SERVING) {
					p.State = PlayerState.NORMAL;
				}
				p.shotTarget.x = Player.NULL;
				p.shotAngle = Player.NULL;
				p.aimedShot = false;
				p.intelligentShot = false;
				p.defenseTarget.x = Player.NULL;
				p.defenseModifier = 0;
			}
		}
		Player server = players[3];
		server.State = PlayerState.SERVING;
		float side = Mathf.Sign(bounds.center.z);
		server.SetTargetPoint(new Vector3(basePositions[3].x, 0, side * (Court.HALF_HEIGHT + 1f)));
		server.targetReached = false;
		_RevertPlayers();
		other._RevertPlayers();
		ball.Hold(server);
		GameManager.State = this is OtherTeam ? GameState.SERVE_OPPONENT : GameState.SERVE_PLAYER;
	}

	/// <summary>
	/// Puts the team straight back on its base positions (a new set), with waiting
	/// substitutions made.
	/// </summary>
	public void _ResetPlayers() {
		ApplyChanges();
		state = TeamState.GATHERING;
		ballHits = 0;
		playerToHit = null;
		for (int i = 0; i < players.Length; i++) {
			Player p = players[i];
			p.State = PlayerState.NORMAL;
			p.BasePos = new Vector3(basePositions[i].x, p.transform.position.y, basePositions[i].z);
			p.transform.position = p.BasePos;
			p.SetTargetPoint(p.BasePos);
		}
	}

	/// <summary>
	/// The front-row players within 2 m (across) of the ball jump to block; not against a serve,
	/// nor against a ball their own team has just played.
	/// </summary>
	public void _Block() {
		if (Ball.IsServed || ballHits > 0) {
			return;
		}
		bool started = false;
		for (int i = 0; i < 3; i++) {
			Player p = players[i];
			if (p == playerToHit || p.State == PlayerState.BLOCKING || Mathf.Abs(ball.ballPos.x - p.playerPos.x) >= 2) {
				continue;
			}
			p._Block();
			started |= p.State == PlayerState.BLOCKING;
		}
		if (started) {
			Events.OnEvent(EventName.BLOCK_STARTED, this);
		}
	}

	/// <summary>
	/// A new set gives back six substitutions.
	/// </summary>
	public void StartNewSet() {
		changesInPlayers = 6;
		playersAfterChanges.Clear();
	}

	/// <summary>
	/// Makes the substitutions TeamManager queued: the incoming player takes over the outgoing
	/// one's Player on court, and each one counts against the set's changes.
	/// </summary>
	public void ApplyChanges() {
		if (playersWaitingForChanges.Count == 0) {
			return;
		}
		List<KeyValuePair<int, int>> pairs = playersWaitingForChanges.AllPairs();
		foreach (KeyValuePair<int, int> pair in pairs) {
			BasePlayer goingOff = playersAll[pair.Key], comingOn = playersAll[pair.Value];
			foreach (Player p in players) {
				if (p.Stats == goingOff.Stats) {
					p.Stats = comingOn.Stats;
					p.playerName = comingOn.PlayerName;
					ShowName(p);
				}
			}
			if (!playersAfterChanges.FirstContainsKey(pair.Key) && !playersAfterChanges.FirstContainsValue(pair.Value)) {
				playersAfterChanges.Add(pair.Key, pair.Value);
			}
			if (changesInPlayers > 0) {
				changesInPlayers--;
			}
		}
		playersWaitingForChanges.Clear();
		if (this is PlayerTeam) {
			if (pairs.Count == 1) {
				GameManager.ShowChangeText(playersAll[pairs[0].Value].PlayerName, playersAll[pairs[0].Key].PlayerName);
			} else {
				GameManager.ShowChangeText();
			}
		}
	}
}
