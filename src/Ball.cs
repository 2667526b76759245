using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The match ball. Play launches it from where it is toward the registered hitter's shotTarget and
/// it flies on under gravity through its Rigidbody. The next hitter is chosen at once and plays it
/// when it comes down to his hitting height within his reach. A ball under the net's top edge is
/// stopped by the net, and a bounce ends the rally through MatchLogic.
/// </summary>
public class Ball : MonoBehaviour
{
	public static bool IsBlocked;
	public static bool IsIntelligentShot;
	public static bool IsServed;
	public static Vector3 BounceSpotScale = new Vector3(0.3f, 0.3f, 0.3f);
	public const float RADIUS = 0.11f;
	/// <summary>
	/// Farthest a player can be from the ball, along the ground, and still play it.
	/// </summary>
	public const float REACH = 1.4f;
	/// <summary>
	/// Reach for a spike (a ball sent over from above 2.5 m), which comes too fast to dive for.
	/// </summary>
	const float SPIKE_REACH = REACH / 2;
	/// <summary>
	/// Hitting heights of a team's first, second and third touch.
	/// </summary>
	const float RECEIVE_HEIGHT = 1f, SET_HEIGHT = 2.3f, ATTACK_HEIGHT = 3.3f;

	public Vector2 ballPos;
	/// <summary>
	/// Not in flight: lying after a bounce, or held by a server.
	/// </summary>
	public bool isOnGround;
	public GameObject bounceSpot;
	public Player playerReadyToPlay;

	static Ball instance;
	static bool modify;
	static float modAngle, modQuality;
	static Vector3 modTarget;

	Rigidbody body;
	Vector3 target;
	float hitHeight = RECEIVE_HEIGHT;
	Player lastHitter;
	Player holder;
	BaseTeam servingTeam;
	bool rallyLive;
	bool swingStarted;
	bool spiked;
	Vector3 prevPos;
	Dictionary<string, object> lastHitParams = new Dictionary<string, object>();

	void Awake() {
		instance = this;
		// An override a tutorial step left pending does not carry into the next scene.
		modify = false;
		body = GetComponent<Rigidbody>();
		target = Ground(transform.position);
	}

	void Start() {
		bounceSpot.transform.localScale = BounceSpotScale;
	}

	/// <summary>
	/// Forgets the flight in progress (its flags and the next hitter) and lets the ball fly freely
	/// from where it is. A pending ModifyParams is kept.
	/// </summary>
	public void Reset() {
		IsBlocked = false;
		IsServed = false;
		IsIntelligentShot = false;
		isOnGround = false;
		holder = null;
		rallyLive = false;
		swingStarted = false;
		playerReadyToPlay = null;
		prevPos = transform.position;
		target = Ground(transform.position);
	}

	/// <summary>
	/// The server holds the ball until Player.ThrowBall tosses it.
	/// </summary>
	public void Hold(Player server) {
		holder = server;
		isOnGround = true;
		body.velocity = Vector3.zero;
		transform.position = server.transform.position + Vector3.up;
		target = Ground(transform.position);
	}

	/// <summary>
	/// Where the ball reaches the ground.
	/// </summary>
	public Vector3 _GetTarget() {
		return target;
	}

	void Update() {
		if (isOnGround) {
			Vector3 rest = holder != null ? holder.transform.position + Vector3.up : transform.position;
			rest.y = Mathf.Max(rest.y, RADIUS);
			transform.position = rest;
			body.velocity = Vector3.zero;
			target = Ground(rest);
		} else {
			holder = null;
			target = LandingPoint(transform.position, body.velocity);
		}
		Vector3 pos = transform.position;
		ballPos.Set(pos.x, pos.z);
		bounceSpot.transform.position = target;
		if (isOnGround) {
			prevPos = pos;
			return;
		}
		CheckNet();
		CheckHit();
		if (transform.position.y <= RADIUS) {
			Bounce();
		}
		prevPos = transform.position;
	}

	/// <summary>
	/// A ball crossing the net's plane below its top edge (its height where it crossed, between
	/// this frame and the last), between the antennas, drops back on the hitter's side and nobody
	/// plays it.
	/// </summary>
	void CheckNet() {
		Vector3 pos = transform.position;
		if (IsBlocked || prevPos.z * pos.z > 0 || prevPos.z == pos.z) {
			return;
		}
		float crossY = Mathf.Lerp(prevPos.y, pos.y, prevPos.z / (prevPos.z - pos.z));
		if (crossY >= Court.NET_HEIGHT || Mathf.Abs(pos.x) > Court.HALF_WIDTH + 0.5f) {
			return;
		}
		float side = Mathf.Sign(body.velocity.z);
		NetShake.Shake(pos.x / Court.WIDTH + 0.5f, side);
		pos.z = -side * 0.15f;
		transform.position = pos;
		body.velocity = new Vector3(0, Mathf.Min(body.velocity.y, 0), -side * 0.5f);
		playerReadyToPlay = null;
		target = LandingPoint(pos, body.velocity);
	}

	/// <summary>
	/// The registered player starts his swing half a second before the ball reaches his hitting
	/// height, once it is on his side, and plays it from there on if he is within reach and has
	/// his shot (touched).
	/// </summary>
	void CheckHit() {
		Player p = playerReadyToPlay;
		if (p == null || p.State == PlayerState.BLOCKING) {
			return;
		}
		if (!swingStarted && TimeLeftToHit() <= 0.5f && transform.position.z * p.transform.position.z > 0) {
			swingStarted = true;
			p.SetAnimation(SwingAnimation(p));
		}
		Vector3 pos = transform.position;
		if (body.velocity.y > 0 || pos.y > hitHeight || !p.touched) {
			return;
		}
		if (new Vector2(p.x - pos.x, p.y - pos.z).magnitude > (spiked ? SPIKE_REACH : REACH)) {
			return;
		}
		if (p.IsOpponent) {
			p.CalcShot();
			p.GetTeam().CalcAutoHit(lastHitParams);
		}
		Play(false);
	}

	string SwingAnimation(Player p) {
		bool attack = p.IsOpponent ? p.GetTeam().ballHits == 2 : p.IsShooting;
		if (attack) {
			return hitHeight > 2 ? "scina+wyskok" : "scina";
		}
		return hitHeight > 2 ? "odbicie_gora" : "odbicie_dol";
	}

	void Bounce() {
		Vector3 pos = transform.position;
		pos.y = RADIUS;
		transform.position = pos;
		body.velocity = Vector3.zero;
		isOnGround = true;
		playerReadyToPlay = null;
		target = Ground(pos);
		bounceSpot.transform.position = target;
		Events.OnEvent(EventName.BALL_BOUNCED, this);
		if (rallyLive) {
			EndRally(target);
		}
	}

	/// <summary>
	/// A ball landing in a court loses the point for that court's team; one landing out loses it
	/// for the team that touched it last. A point won by the last hitter's team is booked as his
	/// serve, block or attack, a point lost as his error.
	/// </summary>
	void EndRally(Vector3 spot) {
		rallyLive = false;
		BaseTeam last = lastHitter.GetTeam();
		BaseTeam court = null;
		if (PlayerTeam.ContainsPoint(spot)) {
			court = PlayerTeam.GetInstance();
		} else if (OtherTeam.ContainsPoint(spot)) {
			court = OtherTeam.GetInstance();
		}
		BaseTeam winner = court != null ? court.GetOtherTeam() : last.GetOtherTeam();
		LastScore how = LastScore.OPPONENT_ERROR;
		if (winner == last) {
			how = IsServed ? LastScore.SERVE : IsBlocked ? LastScore.BLOCK : LastScore.ATTACK;
		}
		bool sideOut = winner != servingTeam;
		MatchLogic.PointScored(winner, lastHitter, how);
		StartCoroutine(NextRally(winner, sideOut));
	}

	/// <summary>
	/// After a point the waiting substitutions come on, a team that won the other's serve
	/// rotates, and the winner serves. Set ends wait for GameManager's popup instead, and the
	/// tutorial serves by itself.
	/// </summary>
	IEnumerator NextRally(BaseTeam winner, bool sideOut) {
		yield return new WaitForSeconds(1.5f);
		TutorialDirector tutorial = GameManager.TutDirector;
		if (MatchLogic.setFinished || GameManager.MatchEnded || (tutorial != null && tutorial.gameObject.activeInHierarchy)) {
			yield break;
		}
		PlayerTeam.GetInstance().ApplyChanges();
		OtherTeam.GetInstance().ApplyChanges();
		if (sideOut) {
			winner._SwitchPlayers();
		}
		winner._Serve();
	}

	public static float TimeLeftToHit() {
		return instance == null ? float.MaxValue : instance._TimeLeftToHit();
	}

	/// <summary>
	/// Seconds until the ball comes down to the registered player's hitting height (0 once it
	/// has); very long when nobody is to play it.
	/// </summary>
	float _TimeLeftToHit() {
		if (isOnGround || playerReadyToPlay == null) {
			return float.MaxValue;
		}
		return Mathf.Max(0, TimeToHeight(transform.position, body.velocity, hitHeight));
	}

	public static void PlayerReadyToPlay(Player player) {
		instance.playerReadyToPlay = player;
	}

	/// <summary>
	/// Overrides the next Play's angle, quality and target (exactly, without the aiming error).
	/// </summary>
	public static void ModifyParams(bool modify, float angle, float quality, Vector3 target) {
		Ball.modify = modify;
		modAngle = angle;
		modQuality = quality;
		modTarget = target;
	}

	public static void Play(bool unused) {
		instance._Play();
	}

	/// <summary>
	/// The registered player hits the ball: launch, touch count, statistics, the next hitter, then
	/// PLAYER_HIT (last, because a listener may play the ball again).
	/// </summary>
	void _Play() {
		Player p = playerReadyToPlay;
		if (p == null) {
			return;
		}
		BaseTeam team = p.GetTeam();
		bool blocked = p.State == PlayerState.BLOCKING;
		bool serve = p.State == PlayerState.SERVING;
		Vector3 aim;
		float quality, angle;
		if (modify) {
			modify = false;
			aim = modTarget;
			quality = modQuality;
			angle = modAngle;
		} else if (blocked) {
			BlockShot(p, out aim, out quality, out angle);
		} else {
			aim = p.shotTarget.x == Player.NULL ? DefaultTarget(p) : p.shotTarget;
			quality = p.shotQuality;
			angle = p.shotAngle;
			aim = Scatter(aim, quality, p.aimedShot);
		}

		lastHitParams = new Dictionary<string, object>();
		lastHitParams.Add("isShooting", p.IsShooting);
		lastHitParams.Add("isIntelligentShot", p.intelligentShot);
		lastHitParams.Add("aimedShot", p.aimedShot);
		lastHitParams.Add("state", p.State);
		lastHitParams.Add("shotQuality", quality);
		lastHitParams.Add("shotAngle", angle);

		IsServed = serve;
		IsBlocked = blocked;
		IsIntelligentShot = p.intelligentShot;
		if (serve) {
			servingTeam = team;
			// The new set begins with its first serve.
			MatchLogic.setFinished = false;
		}
		rallyLive = true;
		isOnGround = false;
		holder = null;
		swingStarted = false;
		Vector3 from = transform.position;
		prevPos = from;
		spiked = !serve && !blocked && from.y >= 2.5f && from.z * aim.z < 0;
		body.velocity = LaunchVelocity(from, aim, angle, quality, serve, blocked);
		target = LandingPoint(from, body.velocity);
		bounceSpot.transform.position = target;
		ballPos.Set(from.x, from.z);

		// A block is not one of the team's three touches.
		team.GetOtherTeam().ballHits = 0;
		team.ballHits = blocked ? 0 : team.ballHits + 1;
		team.lastShotQuality = quality;
		team.actionQuality = team.ballHits <= 1 ? quality : team.actionQuality + quality;
		lastHitter = p;
		if (p.Stats != null) {
			if (serve) {
				p.Stats.addServeAttempt(1);
			} else if (blocked) {
				p.Stats.addBlockAttempt(1);
			} else if (!team._PointOnTeamsHalf(target)) {
				p.Stats.addAttackAttempt(1);
			}
		}
		ChooseNextHitter(team, aim.y);

		var hitData = new Dictionary<string, object>();
		hitData.Add("player", p);
		hitData.Add("shotQuality", quality);
		hitData.Add("isBlocked", blocked);
		Events.OnEvent(EventName.PLAYER_HIT, hitData);
	}

	/// <summary>
	/// The closest player of the team on whose side the ball comes down runs to where it will reach
	/// his hitting height. The hitter never plays twice in a row, a fourth touch is never played,
	/// and the computer lets a ball from the other side that is going out drop.
	/// </summary>
	void ChooseNextHitter(BaseTeam hitterTeam, float aimHeight) {
		BaseTeam recv = hitterTeam._PointOnTeamsHalf(target) ? hitterTeam : hitterTeam.GetOtherTeam();
		int touch = recv == hitterTeam ? hitterTeam.ballHits : 0;
		hitHeight = touch == 0 ? RECEIVE_HEIGHT : touch == 1 ? SET_HEIGHT : Mathf.Max(ATTACK_HEIGHT, aimHeight);
		Vector3 pos = transform.position;
		float t = TimeToHeight(pos, body.velocity, hitHeight);
		if (t <= 0) {
			hitHeight = RECEIVE_HEIGHT;
			t = Mathf.Max(0, TimeToHeight(pos, body.velocity, hitHeight));
		}
		Vector3 hitPoint = Ground(pos + body.velocity * t);

		Player chosen = null;
		bool letDrop = recv is OtherTeam && recv != hitterTeam && !recv._ContainsPoint(target);
		if (touch < 3 && !letDrop) {
			chosen = recv._FindClosestPlayer(hitPoint, recv == hitterTeam ? lastHitter : null);
		}
		recv.playerToHit = chosen;
		recv.GetOtherTeam().playerToHit = null;
		playerReadyToPlay = chosen;
		if (chosen == null) {
			return;
		}
		chosen.SetTargetPoint(hitPoint, true);
		if (chosen.MaxSpeed < 1.5f && Vector3.Distance(chosen.transform.position, hitPoint) > t * 3.5f) {
			chosen.BoostMaxSpeed();
		}
		Events.OnEvent(EventName.PLAYER_CHOSEN, chosen);
	}

	/// <summary>
	/// A player without a target passes to his own side near the net, or sends his team's third
	/// touch deep into the other court.
	/// </summary>
	Vector3 DefaultTarget(Player p) {
		float side = Mathf.Sign(p.GetTeam().bounds.center.z);
		if (p.GetTeam().ballHits < 2) {
			return new Vector3(Random.Range(-2f, 2f), 0, side * Random.Range(1.5f, 3f));
		}
		return new Vector3(Random.Range(-Court.HALF_WIDTH + 1, Court.HALF_WIDTH - 1), 0, -side * Random.Range(3f, Court.HALF_HEIGHT - 1));
	}

	/// <summary>
	/// A block either stuffs the ball down on the attacker's side (more often with a better block
	/// statistic) or sends it up on the blocker's own side.
	/// </summary>
	void BlockShot(Player p, out Vector3 aim, out float quality, out float angle) {
		float side = Mathf.Sign(p.GetTeam().bounds.center.z);
		float x = Mathf.Clamp(p.x + Random.Range(-1.5f, 1.5f), -Court.HALF_WIDTH, Court.HALF_WIDTH);
		if (Random.value < 0.35f + p.GetTeam()._StatBlock * 0.3f) {
			aim = new Vector3(x, 0, -side * Random.Range(0.5f, 3f));
			quality = 0.8f;
			angle = Player.NULL;
		} else {
			aim = new Vector3(x, 0, side * Random.Range(2f, 5f));
			quality = 0.5f;
			angle = 70f;
		}
	}

	/// <summary>
	/// Aiming error: up to 0.6 m for an aimed shot of quality 0, 2.3 m for a loose one.
	/// </summary>
	static Vector3 Scatter(Vector3 aim, float quality, bool aimed) {
		float r = Random.Range(0f, aimed ? (1 - quality) * 0.6f : (1 - quality) * 2f + 0.3f);
		float a = Random.Range(0f, 2 * Mathf.PI);
		aim.x += Mathf.Cos(a) * r;
		aim.z += Mathf.Sin(a) * r;
		return aim;
	}

	/// <summary>
	/// The velocity that takes the ball from 'from' to 'to'. With an angle (degrees) the speed
	/// follows from it; otherwise the quality sets the flight time: attacks fly faster than
	/// serves, serves faster than other balls sent over, and passes on one's own side fly high.
	/// A ball sent over is slowed until it clears the net.
	/// </summary>
	static Vector3 LaunchVelocity(Vector3 from, Vector3 to, float angle, float quality, bool serve, bool blocked) {
		float g = -Physics.gravity.y;
		Vector3 flat = new Vector3(to.x - from.x, 0, to.z - from.z);
		float d = flat.magnitude;
		Vector3 dir = d > 0.01f ? flat / d : Vector3.zero;
		float h = to.y - from.y;
		if (angle != Player.NULL && d > 0.01f) {
			float th = angle * Mathf.Deg2Rad;
			float denom = 2 * Mathf.Cos(th) * Mathf.Cos(th) * (d * Mathf.Tan(th) - h);
			if (denom > 0.01f) {
				float v = Mathf.Sqrt(g * d * d / denom);
				return dir * (v * Mathf.Cos(th)) + Vector3.up * (v * Mathf.Sin(th));
			}
		}
		bool crosses = from.z * to.z < 0;
		float time;
		if (!crosses) {
			time = Mathf.Lerp(2f, 1.6f, quality);
		} else if (serve) {
			time = Mathf.Lerp(1.9f, 1f, quality);
		} else if (from.y >= 2.5f) {
			time = Mathf.Max(d / Mathf.Lerp(12f, 24f, quality), 0.2f);
		} else {
			time = Mathf.Lerp(1.8f, 1.1f, quality);
		}
		Vector3 vel = Velocity(dir, d, h, time);
		for (int i = 0; i < 40 && crosses && !blocked && !ClearsNet(from, vel); i++) {
			time += 0.05f;
			vel = Velocity(dir, d, h, time);
		}
		return vel;
	}

	static Vector3 Velocity(Vector3 dir, float d, float h, float time) {
		float g = -Physics.gravity.y;
		return dir * (d / time) + Vector3.up * ((h + 0.5f * g * time * time) / time);
	}

	static bool ClearsNet(Vector3 from, Vector3 vel) {
		if (Mathf.Abs(vel.z) < 0.001f) {
			return true;
		}
		float t = -from.z / vel.z;
		if (t <= 0) {
			return true;
		}
		float y = from.y + vel.y * t + 0.5f * Physics.gravity.y * t * t;
		return y >= Court.NET_HEIGHT + 0.1f;
	}

	/// <summary>
	/// Seconds until a ball at pos with velocity vel comes down to height h (negative once past).
	/// </summary>
	static float TimeToHeight(Vector3 pos, Vector3 vel, float h) {
		float g = -Physics.gravity.y;
		float disc = vel.y * vel.y + 2 * g * (pos.y - h);
		if (disc < 0) {
			return -1;
		}
		return (vel.y + Mathf.Sqrt(disc)) / g;
	}

	static Vector3 LandingPoint(Vector3 pos, Vector3 vel) {
		float t = Mathf.Max(0, TimeToHeight(pos, vel, RADIUS));
		return Ground(pos + new Vector3(vel.x, 0, vel.z) * t);
	}

	static Vector3 Ground(Vector3 p) {
		return new Vector3(p.x, 0, p.z);
	}
}
