/*
 * Drives one volleyball player: steering toward a target point, turning to face the ball or a shot
 * target, choosing Spine animations, and running serves, blocks and the opponent AI's shot choice.
 * Each frame Update advances timers, resolves a block, sums Seek and Separate forces from CalcAI
 * into acceleration, and moves and rotates the transform. Orders such as SetTargetPoint,
 * StopRunning, _Block and the serve coroutines only change fields, which Update acts on in later
 * frames. Team events reset per-touch shot data. A position holding the NULL sentinel in its x
 * component means "unset".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Registers itself for PLAYER_HIT and PLAYER_CHOSEN in Start and handles them in OnEvent.
/// </summary>
public class Player : MonoBehaviour, EventListener {
	public static float NULL = -9999f;		//invalid position
	public static Vector2 BASE_ANGLE = new Vector2(0,1);
	/// <summary>
	/// Only the x component is ever compared against NULL, both here and in the other sentinel
	/// vectors below.
	/// </summary>
	public static Vector2 NULL_VEC = new Vector2(NULL, NULL);
	public string playerName = "Bla";
	public int ID;
	/// <summary>
	/// Cached in Start, so methods that use tr must not run before Start.
	/// </summary>
	private Transform tr;
	public SkeletonAnimation skeleton;
	public PlayerState state;
	/// <summary>
	/// Reset only when the State setter changes the state; SetTargetPoint uses it to work out how
	/// long a block still has to run.
	/// </summary>
	private float stateTime;
	private float blockTime = 0.6f;
	/// <summary>
	/// since block is a pinch animation, we need to limit it with blockAnimationTime
	/// </summary>
	private float blockAnimationTime;
	/// <summary>
	/// Reset on every SetAnimation call.
	/// </summary>
	public float animTime;
	private Vector3 baseScale;
	
	/* AI STUFF */
	
	private Vector3 basePos = new Vector3(NULL, 0, 0);
	private Vector3 tmpBasePos = new Vector3(NULL, 0, 0);
	public Vector3 velocity = new Vector3();	/* movement vector */
	private Vector3 acceleration = new Vector3();		/* acceleration vector */
	/// <summary>
	/// Destination used by Seek; its y is forced to the player's own height so steering stays flat.
	/// </summary>
	public Vector3 targetPoint = new Vector3(NULL, 0, 0);
	/// <summary>
	/// StopRunning copies targetPoint here, and the countdown shouldStopIn starts.
	/// </summary>
	public Vector3 stopIfTarget = new Vector3(NULL, 0, 0);
	/// <summary>
	/// When it drops below zero, Update ends the run if the target has not moved more than 0.2 from
	/// stopIfTarget.
	/// </summary>
	public float shouldStopIn = -1f;
	private Vector2 flatShotTarget = new Vector2();
	public float currentSpeed;		/* due to Speed calculations, it may be slower than player's speed */
	private float prevMaxspeed;
	private float maxspeed = 0.09f;	/* functioning speed */
	private float maxforce = 0.9f;		/* acceleration speed */
	public Vector2 playerPos = new Vector2();
	/// <summary>
	/// Half the x scale, set in Start; radius2 is its square and is used for the arrival check.
	/// </summary>
	private float radius;
	private float radius2;
	
	/// <summary>
	/// NULL means no fixed launch angle was chosen for the shot.
	/// </summary>
	public float shotAngle = NULL;	/* final shot angle that's also aware of difficulty level */
	public Vector3 shotTarget = new Vector3();
	public float shotQuality;	/* how fast, high will the ball fly */
	public bool aimedShot = false;		/* if the ball is going to be thrown towards certain spot */
	public bool intelligentShot = false;		/* if the shot is aimed well enough */
	
	public Vector3 defenseTarget = new Vector3(NULL, 0, 0);
	public float defenseModifier = 0;
	/// <summary>
	/// Scratch vectors shared by Seek, Arrive, Separate and Dist2, so no value stored in them
	/// survives from one of those calls to the next.
	/// </summary>
	private Vector3 tmpv = new Vector3();
	private Vector3 tmpv1 = new Vector3();
	public bool targetReached = false;
	public bool dontCalcShot = false;
	/// <summary>
	/// The facing tween lasts this long, so each turn finishes just as the next one is worked out.
	/// </summary>
	public float facingUpdateFreq = 0.2f;		//how often look direction should be calculated
	public float nextFacingUpdate = 0;
	private Vector2 facing = new Vector2();
	private Vector3 tmp1 = new Vector3();
	private Vector3 tmp2 = new Vector3();
	private bool shouldLookAtBall = true;
	private Vector2 tmpvec2 = new Vector2();
	
	public float prevAngle;
	/// <summary>
	/// Tweened toward nextAngle through the Angle property; Update rotates the transform by the
	/// change since prevAngle.
	/// </summary>
	public float angle;
	public float nextAngle;
	/// <summary>
	/// Unit vector pointing away from the player's own side: (0,-1) when z &gt; 0, and (0,1)
	/// otherwise, since Mathf.Sign(0) is 1.
	/// </summary>
	private Vector2 baseFacing;
	public bool touched = false;
	public float delayAfterBlock = 0;
	
	public DefensePos defensePos = DefensePos.CENTER;
	private string currentAnimation;
	/// <summary>
	/// Spine slots looked up by name on the first SetColors call and kept afterwards.
	/// </summary>
	private Spine.Slot larm, rarm, spants, sshirt;
	
	public PlayerName playerNameObj;
	public BaseTeam team;
	public int positionOnArray;
	private Stats stats;
	//animations//
	private static Dictionary<string, int> br;
	private static Dictionary<string, int> bs;
	void Start() {
		tr = transform;
		
		baseScale = tr.localScale;
		// A scale x of 1 gives radius 0.5 and radius2 0.25, so the arrival distance in Update is
		// about 0.71.
		radius = tr.localScale.x/2;
		radius2 = radius * radius;
		basePos = tr.position;
		team = tr.parent.GetComponent<BaseTeam>();
		
		if (IsOpponent) {
			touched = true;
			maxspeed *= 1 + GameManager.Difficulty * 0.2f; //max 1.4
		} else {
			// 0.09 × 1.3 = 0.117 for the player's side.
			maxspeed *= 1.3f;
		}
		prevMaxspeed = maxspeed;

		baseFacing = new Vector2(0, -Mathf.Sign(tr.position.z));
		Spine.TrackEntry entry = skeleton.state.AddAnimation(0, "idle0", true, 0f);

		Events.AddListener(EventName.PLAYER_HIT, this);
		Events.AddListener(EventName.PLAYER_CHOSEN, this);
		UpdateFacing(false);
		// Each time an animation starts, the skeleton is reset to its setup pose, which also
		// resets slot colors, so the team colors are applied again.
		skeleton.state.Start += delegate(Spine.AnimationState state, int trackIndex) {
			skeleton.skeleton.SetToSetupPose();
			SetColors(team.cshirt, team.cpants, team.carms);
		};
	}
	
	/// <summary>
	/// Order matters: timers run first, then a block resolves and returns early, and only players
	/// who are not blocking steer, move and turn.
	/// </summary>
	void Update() {
		stateTime += Time.deltaTime;
		blockAnimationTime += Time.deltaTime;
		animTime += Time.deltaTime;
		delayAfterBlock -= Time.deltaTime;
		// Keeps counting below zero. The check below needs stopIfTarget to be set, so it does
		// nothing until StopRunning is called.
		shouldStopIn -= Time.deltaTime;
		if (stopIfTarget.x != NULL && shouldStopIn < 0 && Vector3.Distance(targetPoint, stopIfTarget) < 0.2f) {
			TargetReached();
			stopIfTarget.x = NULL;
		}
		
		//player blocking
		if (state == PlayerState.BLOCKING) {
			Ball ball = GetTeam().ball;
			// Once someone has blocked the ball, the other blockers only wait for the block's end.
			if (!Ball.IsBlocked) {
				//ball is close, check height
				tmpvec2.Set(playerPos.x, playerPos.y - Mathf.Sign(tr.position.z) * 0.5f);	//0.5f is half court width
				// The test point sits 0.5 from the player toward the other side, so the reach is
				// measured in front of the player and not at the body.
				float d = Vector2.Distance(tmpvec2, ball.ballPos);
				if (d < 0.5f) {
					// The ball must also be no higher than 5.1 to be played; otherwise the block
					// just times out below.
					if (ball.transform.position.y <= 5.1f) {
						intelligentShot = false;
						Ball.PlayerReadyToPlay(this);
						touched = true;
						Ball.Play(false);
						State = PlayerState.NORMAL;
					}
				}
			}

			// blockAnimationTime is reset when "blok" starts, so a block lasts blockTime (0.6 s)
			// unless the ball is played first.
			if (blockAnimationTime > blockTime) {
				State = PlayerState.NORMAL;
				tr.localScale = baseScale;
			}

			// While blocking, the player neither steers, moves nor turns.
			return;
		}
		CalcAI();
		
		
		// acceleration is the sum of the forces added in CalcAI this frame.
		velocity += acceleration;
		bool isMoving = false;
		if (velocity.sqrMagnitude > 0) {
			velocity.y = 0;
			// 1/60 s, so at 60 fps the modifier is 1 and at 30 fps velocity doubles to cover the
			// same distance.
			float modifier = Time.deltaTime / 0.016666668f;
			velocity *= modifier;
			// At 60 fps with maxspeed 0.117 the first term is about 0.002, so the random 0.03–0.1
			// term sets most of the per-frame cap.
			velocity = LimitSpeed(velocity, maxspeed * Time.deltaTime * Time.timeScale + UnityEngine.Random.Range(0.03f, 0.1f) * modifier);
			
			// Movement is allowed when the team has not touched the ball and the player is in
			// NORMAL or CHANGES_DEF_POS without "blok", or when none of the hit or block
			// animations is playing.
			if ((GetTeam().ballHits == 0 && 
			(State == PlayerState.NORMAL || State == PlayerState.CHANGES_DEF_POS) && skeleton.AnimationName != "blok") ||
			(skeleton.AnimationName != "odbicie_gora" && skeleton.AnimationName != "odbicie_dol" && skeleton.AnimationName != "blok" && skeleton.AnimationName != "scina" && skeleton.AnimationName != "scina+wyskok")) {
				tr.position += velocity * GameManager.TimeModifier;
				// If the step lands inside the other team's half, only the z part is taken back,
				// so the player can still slide along the net.
				if (GetOtherTeam().boundsHalf.Contains(tr.position)) {
					Vector3 p = tr.position;
					p.z -= velocity.z * GameManager.TimeModifier;
					tr.position = p;
				}
			}
			// The run animation is chosen whenever velocity is nonzero, even in frames where the
			// position was held back.
			isMoving = true;
			SetAnimation("run");
		} else {	/* not moving, play animation */
			SetIdleAnimation();
		}
		// Forces are summed from zero again next frame.
		acceleration *= 0f;

		//if I'm too close going to correct the amount to stop at
		if (Dist2(targetPoint, tr.position) < radius2*2 && !targetReached) {
			// Distance is under radius × √2; Dist2 includes y, which SetTargetPoint keeps equal to
			// the player's height.
			TargetReached();
		}
		
		playerPos.Set(tr.position.x, tr.position.z);
		// Restored every frame; SetTargetPoint zeroes it, so the next CalcAI seeks with zero
		// desired speed and only brakes the current velocity.
		currentSpeed = maxspeed;
		
		//calc rotation data
		nextFacingUpdate -= Time.deltaTime;
		if (nextFacingUpdate <= 0) {
			UpdateFacing(isMoving);
			nextFacingUpdate = facingUpdateFreq;
		}
		// Rotates by the change in angle only, because the tween sets angle directly and the
		// transform keeps its earlier rotation.
		tr.RotateAround(tr.position, Vector3.up, angle - prevAngle);
		prevAngle = angle;
		
	}
	
	/// <summary>
	/// Degrees from v1 to v2 in the ground plane, from -180 to 180. Example: v1 (0,1) and v2 (1,0)
	/// give a cross product y of 1, so the result is +90.
	/// </summary>
	public float SignedAngle(Vector2 v1, Vector2 v2) {
		tmp1.Set(v1.x, 0, v1.y);
		tmp2.Set(v2.x, 0, v2.y);
		float angle = Vector3.Angle(tmp1, tmp2);
		angle *= Mathf.Sign(Vector3.Cross(tmp1, tmp2).y);
		return angle;
	}

	/// <summary>
	/// Skipped once the target is reached; TargetReached has already zeroed velocity, so the player
	/// stays put until a new target is set.
	/// </summary>
	void CalcAI() {
		if (state == PlayerState.BLOCKING || targetReached) {
			return;
		}
		
		tmpv *= 0;
		if (targetPoint.x != NULL) {
			tmpv = Seek(targetPoint);
			if (!targetReached) {
				ApplyForce(tmpv);
			}
		}
		// Keeps teammates apart even when no target is set, at half the weight of Seek.
		ApplyForce(Separate(GetTeam().players, 0.85f) * 0.5f);
	}

	void ApplyForce(Vector3 force) {
		acceleration += force;
	}
	
	/// <summary>
	/// Serving players ignore this, so their serve walk always reaches its target.
	/// </summary>
	public void StopRunning(float delay) {
		if (state == PlayerState.SERVING) {
			return;
		}
		shouldStopIn = delay;
		stopIfTarget.Set(targetPoint.x, targetPoint.y, targetPoint.z);
	}
	
	public void UpdateFacing(bool isMoving) {
		UpdateFacing(isMoving, NULL_VEC);
	}
	
	/// <summary>
	/// overrideFacing takes effect only when its x is not NULL.
	/// </summary>
	public void UpdateFacing(bool isMoving, Vector2 overrideFacing) {
		// Turning waits while a hit, block or other one-shot animation plays; a null animation
		// name does not block it.
		if (skeleton.AnimationName != null && !skeleton.AnimationName.StartsWith("idle") && !skeleton.AnimationName.StartsWith("run")) {
			return;
		}
		if (targetReached && team.state == TeamState.GATHERING) {
			return;
		}

		// Random jitter of up to ±15°, cut to ±1.5° when the player faces straight ahead.
		float angleMod = UnityEngine.Random.Range(-15f, 15f);
		if (!targetReached && !shouldLookAtBall) {
			// While running with lookAtBall off, the player faces the direction of movement.
			facing.Set(velocity.x, velocity.z);
		} else {
			Ball ball = GetTeam().ball;
			// Later checks take priority: the shot target beats the override, and a ball outside
			// the team's half makes non-defenders face straight ahead whatever was chosen before.
			if (GameManager.State == GameState.SERVE_PLAYER ||
			    GameManager.State == GameState.SERVE_OPPONENT) {
				facing = baseFacing;
				angleMod *= 0.1f;
			} else {
				facing = ball.ballPos - playerPos;
			}
			if (overrideFacing.x != NULL) {
				facing.Set(overrideFacing.x, overrideFacing.y);
			}
			if (shotTarget.x != NULL) {
				flatShotTarget.Set(shotTarget.x, shotTarget.z);
				facing = flatShotTarget - playerPos;
			}
			if (!team._PointOnTeamsHalf(ball.transform.position) && !IsDefender) {
				facing = baseFacing;
				angleMod *= 0.1f;
			}
		}
		// Angle measured from baseFacing, so 0 means straight ahead.
		nextAngle = SignedAngle(baseFacing, facing);
		nextAngle += angleMod;
		
		// Brings nextAngle within 180° of angle so the tween turns the short way. Example: angle
		// 170 and next -170 give a difference of 340, so next becomes 190 and the turn is 20°.
		while (Mathf.Abs(nextAngle-angle) > 180)
		{
			if (nextAngle < angle) {
				nextAngle += 360;
			} else {
				nextAngle -= 360;
			}
		}
		// Stops any earlier facing tween so two tweens never fight over Angle.
		Go.killAllTweensWithTarget(this);
		Go.to (this, facingUpdateFreq, new GoTweenConfig().floatProp("Angle", nextAngle));
	}
	
	
	
	/// <summary>
	/// Reynolds seek: desired velocity at currentSpeed toward the target, minus the current
	/// velocity, capped at maxforce.
	/// </summary>
	private Vector3 Seek(Vector3 target) {
		tmpv.Set(target.x, target.y, target.z);
		Vector3 desiredVelocity = tmpv - tr.position;
		desiredVelocity.Normalize();
		// If currentSpeed is 0, the steer is just -velocity, which slows the player.
		desiredVelocity *= currentSpeed;
		Vector3 steer = (desiredVelocity - velocity);
		steer = LimitSpeed(steer, maxforce);
		return steer;
	}

	/// <summary>
	/// Like Seek, but desired speed falls off near the target: Lerp clamps its t, so speed is full
	/// from about 0.29 away. At 0.1 away it is 0.1c + 0.35 × 0.9c ≈ 0.415c.
	/// </summary>
	private Vector3 Arrive(Vector3 target) {
		tmpv.Set(target.x, target.y, target.z);
		
		Vector3 desiredVelocity = tmpv - tr.position;
		float mag = desiredVelocity.magnitude;
		desiredVelocity /= mag;
		desiredVelocity *= Mathf.Lerp(0.1f * currentSpeed, currentSpeed, mag * 3.5f);
		
		Vector3 steer = (desiredVelocity - velocity);
		steer = LimitSpeed(steer, maxforce);
		return steer;
	}
	
	
	/// <summary>
	/// Pushes away from teammates closer than desiredseparation; players at exactly the same
	/// position are skipped because distSquared must be above 0.
	/// </summary>
	Vector3 Separate (Player[] players, float desiredseparation)
	{
		// Squared so it can be compared with sqrMagnitude: 0.85 becomes 0.7225.
		desiredseparation *= desiredseparation;
		tmpv.Set(0,0,0);
		Vector3 steer = tmpv;
		int count = 0;
		// For every player in the system, check if it's too close
		foreach (Player p in players) {
			if (p == this)
				continue;
			// Calculate distance from current player to player p
			float distSquared = (tr.position - p.tr.position).sqrMagnitude;

			// If this is a fellow (0 < distance < desiredseparation), calculate push vector
			if ((distSquared > 0) && (distSquared < desiredseparation)) {
				tmpv1 = tr.position;
				Vector3 diff = tmpv1 - p.tr.position;
				diff.Normalize();
				// After normalizing, each push is scaled by 1/d²; a neighbor 0.5 away pushes four
				// times harder than one 1.0 away.
				diff *= 1/distSquared;		// Weight by distance
				steer += diff;
				count++;            // Keep track of how many
			}
		}
		// Average -- divide by how many
		if (count > 0) {
			// The averaged push is turned into a full-speed steering velocity, so only its
			// direction counts.
			steer *= 1f/count;
			steer.Normalize();
			steer *= currentSpeed;
			Vector3 ans = steer - velocity;
	
			ans = LimitSpeed(ans, maxforce);
			return ans;
		} else {
			tmpv.Set(0,0,0);
			return tmpv;
		}
	}
	 
	
	/// <summary>
	/// Returns acc unchanged if its length is within speed, otherwise the same direction at length
	/// speed.
	/// </summary>
	Vector3 LimitSpeed(Vector3 acc, float speed) {
		if (acc.sqrMagnitude > speed * speed) {
			acc.Normalize();
			acc *= speed;
		}
		return acc;
	}
	
	private float Dist2(Vector3 v1, Vector3 v2) {
		tmpv.Set(v1.x-v2.x, v1.y-v2.y, v1.z-v2.z);
		return tmpv.sqrMagnitude;
	}
	
	public void SetIdleAnimation() {
		if (skeleton.AnimationName != null && skeleton.AnimationName.StartsWith("idle")) {
			return; //already idling
		}
		// The int overload of Random.Range excludes its max, so this picks only idle0 or idle1.
		int idleType = UnityEngine.Random.Range(0,2);
		SetAnimation("idle" + idleType);
	}
	
	/// <summary>
	/// Sets loop on the SkeletonAnimation directly and assigns AnimationName only for non-idle
	/// names, so an idle request leaves it null.
	/// </summary>
	public void SetAnimation2(string anim) {
		if (skeleton.AnimationName == anim) {
			return;
		}
		skeleton.AnimationName = null;
		if (anim == "run_fast") {
			anim = "run";
		}
		skeleton.skeleton.SetToSetupPose();
		switch (anim) {
			case "run":
			case "run_fast":
			case "idle":
			case "idle0":
			case "idle1":
			case "idle2":
			skeleton.loop = true;
			break;
			case "odbicie_gora":
			case "odbicie_dol":
			case "scina":
			case "scina+wyskok":
			case "blok":
			default:
			skeleton.loop = false;
			break;
		}
		if (anim == "blok") {
			Go.killAllTweensWithTarget(this);
			angle = 0;
			tr.RotateAround(tr.position, Vector3.up, angle - prevAngle);
			prevAngle = angle;
			blockAnimationTime = 0;
		}
		if (anim != null && !anim.StartsWith("idle")) {
			skeleton.AnimationName = anim;
		}
	}
	/// <summary>
	/// Main animation switch, used by Update and the serve and block code.
	/// </summary>
	public void SetAnimation(string anim) {
		
		// Repeated requests for the animation already set are ignored.
		if (currentAnimation == anim) {
			return;
		}
		// A hit or block animation is never cut off while track 0 still holds an entry; the
		// request is dropped, and a later call is needed once it ends.
		switch (skeleton.AnimationName) {
			case "odbicie_gora":
			case "odbicie_dol":
			case "blok":
			case "scina":
			case "scina+wyskok":
			if (skeleton.state.GetCurrent(0) != null) {
				return;
			}
			break;
		}
		if (anim == "run_fast") {
			anim = "run";
		}
		skeleton.skeleton.SetToSetupPose();
		// Clearing to null first makes the following SetAnimationInternal call always restart the
		// tracks.
		SetAnimationInternal(null, false);
		skeleton.skeleton.SetToSetupPose();
		skeleton.Update();
		// Names not listed, such as "blok", do not loop.
		bool loop = false;
		switch (anim) {
			case "run":
			case "run_fast":
			case "idle":
			case "idle0":
			case "idle1":
			case "idle2":
			loop = true;
			break;
			case "odbicie_gora":
			case "odbicie_dol":
			case "scina":
			case "scina+wyskok":
			case "blok":
			loop = false;
			break;
		}
		SetAnimationInternal(anim, loop);
		// A block snaps the body straight ahead at once, without a tween, and restarts the block
		// timer that Update compares with blockTime.
		if (anim == "blok") {
			Go.killAllTweensWithTarget(this);
			angle = 0;
			tr.RotateAround(tr.position, Vector3.up, angle - prevAngle);
			prevAngle = angle;
			blockAnimationTime = 0;
		}
		// Setup pose resets slot colors, so the team colors are applied again after every switch.
		animTime = 0;
		SetColors(team.cshirt, team.cpants, team.carms);
	}
	
	/// <summary>
	/// Changes tracks only when anim differs from currentAnimation.
	/// </summary>
	void SetAnimationInternal(string anim, bool loop) {
		if (currentAnimation != anim) {
			skeleton.state.ClearTracks();
			skeleton.loop = loop;
			skeleton.AnimationName = anim;
			
			currentAnimation = anim;
		}
	}
	
	/// <summary>
	/// Only the RGB of each slot is set; alpha is kept. Both arm slots get the same color.
	/// </summary>
	public void SetColors(Color shirt, Color pants, Color arms) {
		Spine.Skeleton skeleton = this.skeleton.skeleton;
		if (sshirt == null) sshirt = skeleton.FindSlot("KOLOR_koszulka");
		sshirt.R = shirt.r;
		sshirt.G = shirt.g;
		sshirt.B = shirt.b;
		
		if (spants == null) spants = skeleton.FindSlot("KOLOR_spodenki");
		spants.R = pants.r;
		spants.G = pants.g;
		spants.B = pants.b;
		
		if (larm == null) larm = skeleton.FindSlot("KOLOR_ramie_lewe");
		larm.R = arms.r;
		larm.G = arms.g;
		larm.B = arms.b;
		
		
		if (rarm == null) rarm = skeleton.FindSlot("KOLOR_ramie_prawe");
		rarm.R = arms.r;
		rarm.G = arms.g;
		rarm.B = arms.b;
	}
	/**
	 * MISC FOR ACCESS
	 */
	public void BoostMaxSpeed() {
		// The old value is kept so the PLAYER_CHOSEN handler can restore it for teammates.
		prevMaxspeed = maxspeed;
		maxspeed = 1.5f;
	}
	
	public float MaxSpeed {
		get { return maxspeed; }
		// Also updates the restore value, so a later restore keeps this speed.
		set { maxspeed = value; prevMaxspeed = maxspeed; }
	}
	
	public float x {
		get { return tr.position.x; }
		set { Vector3 pos = tr.position; pos.x = value; tr.position = pos; }
	}
	
	/// <summary>
	/// Court y is the world z axis.
	/// </summary>
	public float y {
		get { return tr.position.z; }
		set { Vector3 pos = tr.position; pos.z = value; tr.position = pos; }
	}
	
	/// <summary>
	/// Normalized court position: x equal to Court.HALF_WIDTH gives 1.
	/// </summary>
	public float courtX {
		get { return this.x / Court.HALF_WIDTH; }
	}

	public float courtY {
		get { return this.y / Court.HALF_HEIGHT; }
	}
	
	/// <summary>
	/// A basePos with x equal to NULL makes RevertPosition do nothing.
	/// </summary>
	public Vector3 BasePos
	{
		get { return basePos; }
		set { basePos = value; }
	}
	
	public Vector3 TmpBasePos
	{
		get { return tmpBasePos; }
		set { tmpBasePos = value; }
	}
	
	/**
	 * CUSTOM EVENTS
	 */
	
	
	public IEnumerator ServeAfterSetFinished(float delay) {
		// Serve for a player who stays in SERVING after the delay: the ball is tossed at once and
		// hit servestart seconds later.
		yield return new WaitForSeconds(delay);
		
		// Ends quietly if the player stopped serving during the wait.
		if (state != PlayerState.SERVING) {
			yield break;
		}
		ThrowBall();
		// servestart under 0.8 starts "scina" now; otherwise it starts servestart − 0.7 later, at
		// most 0.5 s.
		float servestart = UnityEngine.Random.Range(0.7f, 1.2f);
		if (servestart < 0.8f) {
			SetAnimation("scina");
		} else {
			StartCoroutine(SetAnimationWithDelay("scina", servestart - 0.7f));
		}
		
		StartCoroutine(PlayWithDelay(servestart));

	}
	
	/// <summary>
	/// Arrival. For a serving player it announces the serve start, and only the "Opponent" team
	/// starts its serve here.
	/// </summary>
	public void TargetReached() {
		targetReached = true;
		velocity *= 0;
		if (state == PlayerState.SERVING) {
			Events.OnEvent(EventName.SERVE_STARTED, this);
			if (MatchLogic.setFinished) {
				return;
			}
			// The serve repeats ServeAfterSetFinished without its wait or state check, after
			// turning the player straight ahead.
			if (GetTeamName() == "Opponent") {
				ThrowBall();
				Go.killAllTweensWithTarget(this);
				angle = 0;
				tr.RotateAround(tr.position, Vector3.up, angle - prevAngle);
				prevAngle = angle;
				float servestart = UnityEngine.Random.Range(0.7f, 1.2f);
				if (servestart < 0.8f) {
					SetAnimation("scina");
				} else {
					StartCoroutine(SetAnimationWithDelay("scina", servestart - 0.7f));
				}
			StartCoroutine(PlayWithDelay(servestart));
			}
		}
	}
	
	public IEnumerator SetAnimationWithDelay(string anim, float delay) {
		yield return new WaitForSeconds(delay);
		SetAnimation(anim);
	}
	
	public IEnumerator PlayWithDelay(float delay) {

		// Set both before and after the wait, so the serving state holds while the ball is in the
		// air.
		State = PlayerState.SERVING;
		GameManager.PauseBlocked = false;
		yield return new WaitForSeconds(delay);
		State = PlayerState.SERVING;
		// With Difficulty 2 and serve stat 0.5, both terms are 0 and isSlow is true when
		// Random.value ≥ 0.6, so 40% of the time.
		float difficulty = (GameManager.Difficulty - 2) * 0.1f;
		float serve = (team._StatServe - 0.5f) * 0.4f;
		bool isSlow = UnityEngine.Random.value >= (0.6f + difficulty * 2 + serve / 2);
		// 0.4 plus four draws of 0 to 0.25 (0 to 1 in total, mean 0.5), so the mean is 0.9 at
		// neutral settings before the clamp to [0,1].
		shotQuality = 0.4f + UnityEngine.Random.Range(0f, 0.25f) + UnityEngine.Random.Range(0f, 0.25f) + UnityEngine.Random.Range(0f, 0.25f) + UnityEngine.Random.Range(0f, 0.25f) + (difficulty * 2 + serve);
		shotQuality = Mathf.Clamp01(shotQuality);
		// Target anywhere across the width, at 30%–100% of the half length on the far side: the
		// sign is the reverse of the server's z.
		shotTarget.Set (UnityEngine.Random.Range(-Court.HALF_WIDTH, Court.HALF_WIDTH), 0, -Mathf.Sign(tr.position.z)*UnityEngine.Random.Range(Court.HALF_HEIGHT * 0.3f, Court.HALF_HEIGHT));
		if (!isSlow && shotQuality >= 0.25f) {
			intelligentShot = true;
		}
		// Slow serves get a fixed angle from 45° (quality 1) to 65° (quality 0).
		if (isSlow) {
			shotAngle = 45 + (1 - shotQuality) * 20;
		} else {
			shotAngle = NULL;
		}
		aimedShot = true;
		GetTeam().ball.Reset();
		Ball.PlayerReadyToPlay(this);
		touched = true;
		Ball.Play(false);
		SoundManager.PlaySound("serwis");
		// Written to the field directly, so stateTime is not reset as it would be by the State
		// setter.
		state = PlayerState.NORMAL;
		GameManager.State = GameState.NORMAL;
		GameManager.PauseBlocked = false;
	}
	
	/// <summary>
	/// Started as a coroutine; if the player is already blocking or moving, it waits one extra
	/// frame, and _Block rejects those states again.
	/// </summary>
	public IEnumerator BlockWithDelay(float delay) {
		if (state == PlayerState.BLOCKING || state == PlayerState.MOVES_TO_3M) {
			yield return 0;
		}
		yield return new WaitForSeconds(delay);
		_Block();
	}
	
	public void _Block() {
		
		// A block needs the player within 1.7 of z = 0.
		if (state == PlayerState.BLOCKING || state == PlayerState.MOVES_TO_3M ||
			Mathf.Abs(tr.position.z) >= 1.7f) {
			return;
		}
		State = PlayerState.BLOCKING;
		SetAnimation("blok");
		delayAfterBlock = 2;
	}
	
	/// <summary>
	/// Does nothing unless the player is serving: the ball is given an upward speed of 10, random
	/// spin, and a height of at least 0.5.
	/// </summary>
	public void ThrowBall() {
		if (state == PlayerState.SERVING) {
			if (GetTeam().GetName() == "Opponent") {
				SoundManager.PlaySound("gwizdek");
			}
			GetTeam().ball.GetComponent<Rigidbody>().velocity = new Vector3(0, 10, 0);
			GetTeam().ball.GetComponent<Rigidbody>().AddTorque(UnityEngine.Random.Range(-5f, 5f), UnityEngine.Random.Range(-5f, 5f), UnityEngine.Random.Range(-5f, 5f));
			GetTeam().ball.isOnGround = false;
			Vector3 v = GetTeam().ball.transform.position;
			if (v.y < 0.5f) {
				v.y = 0.5f;
			}
			GetTeam().ball.transform.position = v;
			Events.OnEvent(EventName.SERVE_BALL_IN_AIR, this);
		}
	}
	
	//override moving point and blockers
	public void SetTargetPoint(Vector3 point, bool lookAtBall = false) {
		// During a block the new target is retried after the rest of the block plus 0.1 s; with
		// stateTime 0.2 that is 0.5 s.
		if (state == PlayerState.BLOCKING) {
			StartCoroutine(SetTargetPointWithDelay(point, blockTime - stateTime + 0.1f));
			return;
		}
		
		point.y = transform.position.y; //always prevent rising/falling!
		
		// Targets within about 0.32 (√0.1) of the current one are ignored, so the player does not
		// restart toward almost the same point.
		if ((targetPoint - point).sqrMagnitude < 0.1f) {
			return;
		}
		StopCoroutine("SetTargetPointWithDelay");
		targetPoint.Set(point.x, point.y, point.z);
		targetPoint.y = transform.position.y; //always prevent rising/falling!
		targetReached = false;
		// The next CalcAI then only brakes; Update restores the speed afterwards.
		currentSpeed = 0f;
		shouldLookAtBall = lookAtBall;
		if (shouldLookAtBall) {
			UpdateFacing(true);
		}
	}
	
	/// <summary>
	/// Applies the point only if targetPoint did not change during the wait, so newer orders win
	/// over the delayed one.
	/// </summary>
	public IEnumerator SetTargetPointWithDelay(Vector3 point, float delay) {
		Vector3 targetBefore = targetPoint;
		yield return new WaitForSeconds(delay);
		if (targetPoint == targetBefore) {
			SetTargetPoint(point);
		}
	}
	
	/// <summary>
	/// Sends the player back near basePos, off by up to ±0.2 on x and z, except while serving, when
	/// basePos is unset, or while this is the team's playerToHit and still on the way.
	/// </summary>
	public void RevertPosition() {
		if (state == PlayerState.SERVING) {
			return;
		}
		if (basePos.x == NULL) {
			return;
		}
		if (!targetReached && this == GetTeam().playerToHit) {
			return;
		}
		float rnd = 0.2f;
		tmpv.x = basePos.x + UnityEngine.Random.Range(-rnd, rnd);
		tmpv.y = basePos.y;
		tmpv.z = basePos.z + UnityEngine.Random.Range(-rnd, rnd);
		
		State = PlayerState.NORMAL;
		SetTargetPoint(tmpv);
	}
	
	/// <summary>
	/// Shot choice for the opponent AI, based on how many touches its team has made. It stores the
	/// pass-quality draws J1–J3 on the team and sets shotTarget, shotQuality, aimedShot and
	/// shotAngle.
	/// </summary>
	public void CalcShot() {
		if (!IsOpponent) {
			return;
		}
		if (state == PlayerState.SERVING || state == PlayerState.BLOCKING) {
			return;
		}
		// One-shot flag: one call is skipped and the flag clears.
		if (dontCalcShot) {
			dontCalcShot = false;
			return;
		}
		float actionQuality = GetOtherTeam().actionQuality;
		// Both modifiers are 0 at Difficulty 2 and a 0.5 stat, and range over ±0.2 across the stat
		// range.
		float difficulty = (GameManager.Difficulty - 2) * 0.1f;
		float def = (team._StatDefense - 0.5f) * 0.4f;
		float atk = (team._StatAttack - 0.5f) * 0.4f;
		switch (GetTeam().ballHits) {
		// First touch. Example with neutral settings and enemy quality 0.8: S0 = 0.89 and the
		// first threshold is 0.93, so X1 > 0.93 goes over the net (7%), 0.89–0.93 is a deep pass
		// with a penalty (4%), and the rest is an aimed pass.
		case 0:
			team.qualModifier = 0;
			team.X1 = UnityEngine.Random.value;
			float enemyShotQual = GetOtherTeam().lastShotQuality;
			if (Ball.IsIntelligentShot) {
				enemyShotQual = Mathf.Clamp01(enemyShotQual - 0.5f);
			}
			team.S0 = 0.99f - (enemyShotQual - 0.5f) / 3 + difficulty / 2 + def / 4;
			team.S1 = team.S0;
			if (team.X1 > 0.99f - (enemyShotQual - 0.5f) / 5 + difficulty / 5) { //if !IsIntelligentShot
				shotTarget.x = UnityEngine.Random.Range(-Court.HALF_WIDTH, Court.HALF_WIDTH);
				shotTarget.y = 0;
				shotTarget.z = UnityEngine.Random.Range(0.5f, Court.HALF_HEIGHT) * Mathf.Sign(GetOtherTeam().bounds.center.z);
			} else if (team.X1 > team.S0) {
				// Weak pass to the back of the team's own half; the penalty qualModifier lowers J1
				// and the later J values too.
				shotTarget.x = UnityEngine.Random.Range(-Court.HALF_WIDTH, Court.HALF_WIDTH);
				shotTarget.y = 0;
				shotTarget.z = UnityEngine.Random.Range(1f, Court.HALF_HEIGHT) * Mathf.Sign(team.bounds.center.z);
				team.qualModifier = UnityEngine.Random.Range(0.1f, 0.2f);
			} else {
				aimedShot = true;
				shotTarget.x = UnityEngine.Random.Range(-Court.HALF_WIDTH, Court.HALF_WIDTH);
				shotTarget.y = 0;
				shotTarget.z = UnityEngine.Random.Range(1f, 3f) * Mathf.Sign(team.bounds.center.z);
			}
			
			// The Random.Range(difficulty*2, 0) term pulls quality down at difficulty below 2.
			team.J1 = 0.6f + UnityEngine.Random.Range(0f, 0.2f) + UnityEngine.Random.Range(0f, 0.2f) + UnityEngine.Random.Range(difficulty * 2, 0) + def / 2 - team.qualModifier;
			team.J1 = Mathf.Clamp01(team.J1);
			shotQuality = team.J1;
			break;
		// Second touch: a set, unless X2 beats S0 and the ball goes over instead.
		case 1:
			team.X2 = UnityEngine.Random.value;
			team.S0 = 0.99f + difficulty / 5 - team.qualModifier;
			team.S2 = team.S0;
			if (team.X2 > team.S0) {
				shotTarget.x = UnityEngine.Random.Range(-Court.HALF_WIDTH, Court.HALF_WIDTH);
				shotTarget.y = 0;
				shotTarget.z = UnityEngine.Random.Range(1f, Court.HALF_HEIGHT) * Mathf.Sign(GetOtherTeam().bounds.center.z);
			} else {
				aimedShot = true;
				// Set toward the side opposite the player's x, at 70%–100% of the half width, at
				// height 3.8 and 1–3 from the net.
				shotTarget.x = -Mathf.Sign(tr.position.x) * UnityEngine.Random.Range(Court.HALF_WIDTH * 0.7f, Court.HALF_WIDTH);
				shotTarget.y = 3.8f;
				shotTarget.z = UnityEngine.Random.Range(1f, 3f) * Mathf.Sign(team.bounds.center.z);
			}
			
			team.J2 = 0.6f + UnityEngine.Random.Range(0f, 0.2f) + UnityEngine.Random.Range(0f, 0.2f) + UnityEngine.Random.Range(difficulty * 2, 0) + atk / 2 - team.qualModifier;
			team.J2 = Mathf.Clamp01(team.J2);
			shotQuality = team.J2;
			break;
		case 2:
			team.J3 = 0.6f + UnityEngine.Random.Range(0f, 0.2f) + UnityEngine.Random.Range(0f, 0.2f) + UnityEngine.Random.Range(difficulty * 2, 0) + atk / 2 - team.qualModifier;
			team.J3 = Mathf.Clamp01(team.J3);
			// Attack quality is the mean of the three touches, so a bad first pass also weakens
			// the spike.
			shotQuality = (team.J1 + team.J2 + team.J3) / 3f;
			aimedShot = true;
			intelligentShot = true;
			shotTarget.x = UnityEngine.Random.Range(-Court.HALF_WIDTH, Court.HALF_WIDTH);
			shotTarget.y = 0;
			shotTarget.z = UnityEngine.Random.Range(3f, 7f) * Mathf.Sign(GetOtherTeam().bounds.center.z);
			// A weak attack becomes a lob at 45° to 75°, depending on J3.
			if (shotQuality < 0.5f) {
				shotAngle = 45 + (1 - team.J3) * 30;
			} else {
				shotAngle = NULL;
			}
			break;
		}
	}
	
	/* WHATSTHESTATE */
	public string GetTeamName() {
		// Returns the name of the team taken from the parent in Start.
		return team.GetName();
	}
	public BaseTeam GetTeam() {
		return team;
	}
	public BaseTeam GetOtherTeam() {
		return team.GetOtherTeam();
	}
	
	/**
	 * Print
	 */
	public string ToString() {
		// Declared without override, so it hides object.ToString; it gives the team name, the
		// object name and a newline.
		return GetTeamName() + " " + name + "\n";
	}
	
	/* ROLE */
	public bool IsShooting {
		// True only for an aimed shot whose set target lies outside the player's own half.
		get { return aimedShot && shotTarget.x != NULL && !team._PointOnTeamsHalf(shotTarget); }
	}
	public bool IsDefender {
		get { return team._IsDefender(this); }
	}
	
	public PlayerState State
	{
		get { return state; }
		// The timer restarts only on a real change of state.
		set { if (state != value) {
			state = value; 
			stateTime = 0;
			} }
	}
	public float Angle
	{
		get { return angle; }
		set { angle = value; }
	}
	/// <summary>
	/// Side is decided by the team name "Opponent"; Start uses it to pick speed scaling and the
	/// starting touched flag.
	/// </summary>
	public bool IsOpponent {
		get { return this.team.GetName() == "Opponent"; }
  	}


	/*
	 * EVENTS
	 */
	public void OnEvent(EventName ev, object data) {
		switch (ev) {
			case EventName.PLAYER_HIT: {
				// PLAYER_HIT data must be a dictionary with a Player under "player" and a float
				// under "shotQuality", or the casts throw.
				Dictionary<string, object> ev_data = (Dictionary<string, object>)data;
				Player p = (Player)ev_data["player"];
				float actionQuality = (float)ev_data["shotQuality"];
				if (p == this) {
					RevertPosition();
					shotTarget.Set(NULL, 0, 0);
					shotQuality = 0;
					aimedShot = false;
					intelligentShot = false;
					// The player's side stays touched; the other side is reset.
					touched = this.IsOpponent;
					shotAngle = Player.NULL;
					// For the other team, the hit quality comes from the event, and ballHits
					// selects which of J1–J3 gets it.
					if (!p.IsOpponent) {
						if (p.team.ballHits == 1) {
							p.team.J1 = actionQuality;
						} else if (p.team.ballHits == 2) {
							p.team.J2 = actionQuality;
						} else if (p.team.ballHits == 3) {
							p.team.J3 = actionQuality;
						}
					}
				}
				break;
			}
			// Teammates of the chosen player drop defense targets and undo any BoostMaxSpeed; the
			// chosen player itself is left as it is.
			case EventName.PLAYER_CHOSEN: {
				Player p = (Player)data;
				if (data == this) {
				} else if (p.team == team) {
					defenseModifier = 0;
					defenseTarget.Set(NULL, 0, 0);
					maxspeed = prevMaxspeed;
				}
				break;
			}
		}
	}
	
	void OnDisable() {
		// Tweens are killed only when the GameObject's own active flag is still set.
		if (gameObject.activeSelf) {
			Go.killAllTweensWithTarget(this);
			Go.killAllTweensWithTarget(tr);
		}
	}
	
	public Stats Stats {
		get { return stats; }
		set { stats = value; }
	}
}
