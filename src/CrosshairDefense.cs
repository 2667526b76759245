using UnityEngine;

/// <summary>
/// One defence marker of CrosshairsDefense (its parent), under its player. Pressed, dragged and
/// released on the player's half, it sends that player there to defend.
/// </summary>
public class CrosshairDefense : MonoBehaviour
{
	public Player targetPlayer;
	public bool allowed;
	/// <summary>
	/// Where a touch takes the marker (around it, on the ground).
	/// </summary>
	public Bounds inputBounds;

	bool visible, pressed, placed;

	public bool IsVisible() {
		return visible;
	}

	public void Show() {
		visible = true;
		pressed = false;
		placed = false;
		Follow();
	}

	public void Hide() {
		visible = false;
		pressed = false;
	}

	void Follow() {
		transform.position = new Vector3(targetPlayer.x, 0.02f, targetPlayer.y);
		inputBounds = new Bounds(transform.position, new Vector3(1.6f, 0.4f, 1.6f));
	}

	void Update() {
		GetComponent<SpriteRenderer>().enabled = visible;
		if (!visible) {
			return;
		}
		if (!pressed && !placed) {
			Follow();
		}
		if (!allowed || Input.touchCount == 0) {
			return;
		}
		Touch touch = Input.GetTouch(0);
		Ray ray = Camera.main.ScreenPointToRay(touch.position);
		Vector3 point;
		CrosshairsDefense manager = transform.parent.GetComponent<CrosshairsDefense>();
		switch (touch.phase) {
		case TouchPhase.Began:
			if (inputBounds.IntersectRay(ray)) {
				pressed = true;
				manager.ClickDown(this);
				Events.OnEvent(EventName.DEFENSE_TAP, targetPlayer);
			}
			break;
		case TouchPhase.Moved:
		case TouchPhase.Stationary:
			if (pressed && Crosshair.GroundPoint(ray, out point)) {
				transform.position = OnOwnHalf(point);
			}
			break;
		case TouchPhase.Ended:
			if (!pressed) {
				break;
			}
			pressed = false;
			placed = true;
			if (Crosshair.GroundPoint(ray, out point)) {
				transform.position = OnOwnHalf(point);
			}
			inputBounds = new Bounds(transform.position, new Vector3(1.6f, 0.4f, 1.6f));
			targetPlayer.defenseTarget = transform.position;
			targetPlayer.State = PlayerState.CHANGES_DEF_POS;
			targetPlayer.SetTargetPoint(transform.position, true);
			manager.ClickUp(this);
			Events.OnEvent(EventName.DEFENSE_TARGET_SET, targetPlayer);
			break;
		}
	}

	/// <summary>
	/// The point kept inside the player's court, off the net.
	/// </summary>
	static Vector3 OnOwnHalf(Vector3 p) {
		return new Vector3(Mathf.Clamp(p.x, -Court.HALF_WIDTH, Court.HALF_WIDTH), 0.02f, Mathf.Clamp(p.z, -Court.HALF_HEIGHT, -0.5f));
	}
}
