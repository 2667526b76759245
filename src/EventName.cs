/// <summary>
/// Match events dispatched through Events. The payload each one carries is described beside it.
/// </summary>
public enum EventName
{
	SERVE_BALL_IN_AIR,		// the throwing Player
	SERVE_TARGET_SET,		// the serving Player
	SERVE_STARTED,			// the serving Player
	SERVE_TAP,
	PLAYER_HIT,				// Dictionary: "player", "shotQuality", "isBlocked"
	PLAYER_CHOSEN,			// the Player who will play the ball next
	BALL_BOUNCED,
	SCORE_CHANGED,			// the scoring BaseTeam
	MATCH_ENDED,			// Dictionary of set and point totals
	CROSSHAIR_SHOWN,
	TARGET_SET,
	DEFENSE_TAP,
	DEFENSE_CH_SHOWN,
	DEFENSE_TARGET_SET,		// the defending Player
	BLOCK_STARTED,
	TUTORIAL_SCREEN_CLOSED,	// the current TutorialState
	TUTORIAL_SCREEN_CLOSED_2
}
