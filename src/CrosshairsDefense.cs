/*
 * Shows and hides one set of defense crosshairs in response to game events, through a single
 * instance that static wrappers call into. Start subscribes to player hits and ball bounces, and
 * OnEvent decides from the ball's position and target whether to show or hide the set. Clicking
 * one crosshair hides the others, and releasing it marks the defense as set until the next Hide.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrosshairsDefense : MonoBehaviour, EventListener {

	private static CrosshairsDefense instance = null;

    public CrosshairDefense[] crosshairs;
    public Ball ball;
    public PlayerTeam playerTeam;
    public OtherTeam otherTeam;

    /// <summary>
    /// Fixed six-slot buffer for _SwitchPlayers, which assumes six crosshairs and six players.
    /// </summary>
    private CrosshairDefense[] crosshairsTmp = new CrosshairDefense[6];
    private bool alreadySet;

    private bool visible = false;

    void Awake()
    {
        // The first instance is kept and later copies destroy their game object, so the static
        // wrappers always reach the first one.
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
    }

	void Start () {
        Events.AddListener(EventName.PLAYER_HIT, this);
        Events.AddListener(EventName.BALL_BOUNCED, this);
    }
	
	void Update () {
	    
	}

    public void _AllowForPlayer(Player pl)
    {
        // Only the first crosshair aimed at pl is marked; if none matches, nothing changes.
        for (int j = 0; j < crosshairs.Length; ++j)
        {
            if (crosshairs[j].targetPlayer == pl)
            {
                crosshairs[j].allowed = true;
                break;
            }
        }
    }

    public static void AllowForPlayer(Player pl)
    {
        instance._AllowForPlayer(pl);
    }

    public bool _IntersectsRay(Ray r)
    {
        // A ray counts only when the crosshair is allowed, active, visible and its input bounds
        // intersect it.
        for (int j = 0; j < crosshairs.Length; ++j)
            if (crosshairs[j].allowed && crosshairs[j].gameObject.activeSelf && crosshairs[j].IsVisible() && crosshairs[j].inputBounds.IntersectRay(r))
                return true;

        return false;
    }

    public static bool IntersectsRay(Ray r)
    {
        return instance._IntersectsRay(r);
    }

    public static bool IsVisible()
    {
        return instance.visible;
    }

    public static bool IsAlreadySet()
    {
        return instance.alreadySet;
    }

    public void _SwitchPlayers()
    {
        // Copy first because filling crosshairs in place would overwrite entries the search below
        // still needs.
        for (int i = 0; i < 6; ++i)
            crosshairsTmp[i] = crosshairs[i];

        for (int i = 0; i < 6; ++i)
        {
            Player pl = PlayerTeam.GetInstance().players[i];
            CrosshairDefense ch = null;

            for (int j = 0; j < 6; ++j)
                if (crosshairsTmp[j].targetPlayer == pl)
                {
                    ch = crosshairsTmp[j];
                    break;
                }

            // Slot i now targets team player i; it stays null if no crosshair targets that player.
            crosshairs[i] = ch;
        }
    }

    public static void SwitchPlayers()
    {
        instance._SwitchPlayers();
    }

    private void Show()
    {
        // Activated even when already visible; the early return only skips re-showing the
        // crosshairs.
        gameObject.SetActive(true);
        if (visible)
            return;

        for (int i = 0; i < crosshairs.Length; ++i)
        {
            // Only the first three slots need permission; slots from 3 up are always shown.
            if (i < 3 && !crosshairs[i].allowed)
                continue;

            crosshairs[i].gameObject.SetActive(true);
            crosshairs[i].Show();
        }

        visible = true;
    }

    private void Hide()
    {
        if (!visible)
            return;

        for (int i = 0; i < crosshairs.Length; ++i)
        {
            crosshairs[i].Hide();
            crosshairs[i].gameObject.SetActive(false);
        }

        visible = false;
        // Hiding also clears alreadySet, so the next Show starts unset.
        alreadySet = false;
    }

    public void ClickDown(CrosshairDefense c)
    {
        // alreadySet stays false while pressed; ClickUp sets it only on release.
        alreadySet = false;

        for (int i = 0; i < crosshairs.Length; ++i)
        {
            if (crosshairs[i] != c)
            {
                crosshairs[i].Hide();
                crosshairs[i].gameObject.SetActive(false);
            }
        }
    }

    public void ClickUp(CrosshairDefense c)
    {
        for (int i = 0; i < crosshairs.Length; ++i)
        {
            if (crosshairs[i] != c)
            {
                crosshairs[i].Hide();
                crosshairs[i].gameObject.SetActive(false);
            }
        }

        alreadySet = true;
    }

    public void OnEvent(EventName et, object data)
    {
        switch(et)
        {
            case EventName.PLAYER_HIT:
                // The event data must be a dictionary holding the hitter under "player".
                Dictionary<string, object> dict = (Dictionary<string, object>) data;
                Player pl = (Player) dict["player"];

                if (!pl.IsOpponent) //our team hit the ball
                {
                    Hide();
                }
                else if (otherTeam.ballHits == 2 && !visible && otherTeam._PointOnTeamsHalf(ball.transform.position) && !playerTeam._PointOnTeamsHalf(ball._GetTarget()))
                {
                    // Shown only on the opponent's second hit while the ball is on their half and
                    // its target is not on ours; if that target is on our half, the next branch
                    // hides instead.
                    Show();
                    Events.OnEvent(EventName.DEFENSE_CH_SHOWN, this);
                }
                else if (otherTeam._PointOnTeamsHalf(ball.transform.position) && playerTeam._PointOnTeamsHalf(ball._GetTarget()))
                    Hide();
                break;

            case EventName.BALL_BOUNCED:
                Hide();
                break;

            default: break;
        }
    }
}
