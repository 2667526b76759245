using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Aims the player's next touch. It is shown under the player who will play the ball; dragged to a
/// court point and released there, it gives him his shot (he then plays the ball to Target when
/// it reaches him). Without an aim the player does not play the ball.
/// </summary>
public class Crosshair : MonoBehaviour, EventListener
{
	public static Vector3 Target;
	public Player targetPlayer;
	public bool targetSet;
	public bool isDragging;
	/// <summary>
	/// What the crosshair stands under; null while hidden.
	/// </summary>
	public Transform targetTr;

	static Crosshair instance;

	void Awake() {
		instance = this;
	}

	void Start() {
		Events.AddListener(EventName.PLAYER_CHOSEN, this);
		Events.AddListener(EventName.PLAYER_HIT, this);
		Events.AddListener(EventName.BALL_BOUNCED, this);
	}

	public static Crosshair GetInstance() {
		return instance;
	}

	/// <summary>
	/// Waiting to be dragged.
	/// </summary>
	public bool IsShown {
		get { return targetTr != null && !targetSet; }
	}

	void Update() {
		GetComponent<SpriteRenderer>().enabled = IsShown;
		GetComponent<Collider>().enabled = IsShown;
		if (!IsShown) {
			isDragging = false;
			return;
		}
		if (!isDragging) {
			FollowTarget();
		}
		if (Input.touchCount == 0) {
			return;
		}
		Touch touch = Input.GetTouch(0);
		Ray ray = Camera.main.ScreenPointToRay(touch.position);
		Vector3 point;
		switch (touch.phase) {
		case TouchPhase.Began:
			// A touch on a defence marker belongs to the marker.
			isDragging = GetComponent<Collider>().bounds.IntersectRay(ray) && !CrosshairsDefense.IntersectsRay(ray);
			break;
		case TouchPhase.Moved:
		case TouchPhase.Stationary:
			if (isDragging && GroundPoint(ray, out point)) {
				transform.position = point;
			}
			break;
		case TouchPhase.Ended:
			if (isDragging && GroundPoint(ray, out point)) {
				SetTarget(point);
			}
			isDragging = false;
			break;
		}
	}

	void FollowTarget() {
		transform.position = new Vector3(targetTr.position.x, 0.02f, targetTr.position.z);
	}

	/// <summary>
	/// The aimed player will play the ball to point, with a quality from chance and the team's
	/// defence (first touch) or attack statistic.
	/// </summary>
	void SetTarget(Vector3 point) {
		Target = point;
		targetSet = true;
		transform.position = point;
		Player p = targetTr.GetComponent<Player>();
		if (p == null) {
			p = targetPlayer;
		}
		BaseTeam team = p.GetTeam();
		float stat = team.ballHits == 0 ? team._StatDefense : team._StatAttack;
		p.shotTarget = point;
		p.shotAngle = Player.NULL;
		p.aimedShot = true;
		p.shotQuality = Mathf.Clamp01(0.55f + Random.Range(0f, 0.2f) + Random.Range(0f, 0.2f) + (stat - 0.5f) * 0.2f);
		p.touched = true;
		if (team.ball.playerReadyToPlay == null) {
			Ball.PlayerReadyToPlay(p);
		}
		Events.OnEvent(EventName.TARGET_SET, this);
	}

	/// <summary>
	/// Where a ray meets the court's plane (y = 0).
	/// </summary>
	public static bool GroundPoint(Ray ray, out Vector3 point) {
		point = Vector3.zero;
		if (Mathf.Abs(ray.direction.y) < 1e-6f) {
			return false;
		}
		float t = -ray.origin.y / ray.direction.y;
		if (t < 0) {
			return false;
		}
		point = ray.GetPoint(t);
		point.y = 0;
		return true;
	}

	public void OnEvent(EventName ev, object data) {
		switch (ev) {
		case EventName.PLAYER_CHOSEN:
			Player p = (Player)data;
			if (!p.IsOpponent) {
				targetPlayer = p;
				targetTr = p.transform;
				targetSet = false;
				isDragging = false;
				FollowTarget();
				Events.OnEvent(EventName.CROSSHAIR_SHOWN, this);
			}
			break;
		case EventName.PLAYER_HIT:
			if (((Dictionary<string, object>)data)["player"] == (object)targetPlayer) {
				targetTr = null;
			}
			break;
		case EventName.BALL_BOUNCED:
			targetTr = null;
			break;
		}
	}
}
