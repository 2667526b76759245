using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// SKELETON: signatures only, filled by the match-play work.
/// </summary>
public class BaseTeam : MonoBehaviour, EventListener
{
	public Ball ball;
	public Player[] players;
	public BasePlayer[] playersAll;
	public Player playerToHit;
	public int ballHits;
	public int challengeCount = 2;
	public int changesInPlayers = 6;
	public BiDictionary<int, int> playersAfterChanges = new BiDictionary<int, int>();
	public BiDictionary<int, int> playersWaitingForChanges = new BiDictionary<int, int>();
	public TeamState state;
	public Bounds bounds;
	public Bounds boundsHalf;
	public Vector3[] basePositions;
	public Color cshirt, cpants, carms;
	public float actionQuality;
	public float lastShotQuality;
	public float qualModifier, S0, S1, S2, S00, X, X1, X2, J1, J2, J3, JS;
	public float statServe = 0.5f, statDefense = 0.5f, statAttack = 0.5f, statBlock = 0.5f;
	public string countryName;

	public float _StatServe { get { return statServe; } }
	public float _StatDefense { get { return statDefense; } }
	public float _StatAttack { get { return statAttack; } }
	public float _StatBlock { get { return statBlock; } }

	protected virtual void Start() { }
	protected virtual void Update() { }
	public virtual void _Defend(Vector3 ballTarget) { }
	public virtual void OnEvent(EventName ev, object data) { }
	public virtual void CalcAutoHit(Dictionary<string, object> hitParams) { }
	public virtual string GetName() { return "Player"; }

	public void SetColors(string shirt, string pants, string arms) { throw new System.NotImplementedException(); }
	public void SetPlayerNames(Dictionary<string, string> names) { throw new System.NotImplementedException(); }
	public void SetPlayerStats() { throw new System.NotImplementedException(); }
	public BaseTeam GetOtherTeam() { throw new System.NotImplementedException(); }
	public bool _PointOnTeamsHalf(Vector3 point) { return boundsHalf.Contains(point); }
	public bool _ContainsPoint(Vector3 point) { return bounds.Contains(point); }
	public bool _IsDefender(Player player) { throw new System.NotImplementedException(); }
	public Player _FindClosestPlayer(Vector3 pos) { throw new System.NotImplementedException(); }
	public void _RevertPlayers() { throw new System.NotImplementedException(); }
	public void _SwitchPlayers() { throw new System.NotImplementedException(); }
	public void _ClearPlayersTouched() { throw new System.NotImplementedException(); }
	public void _Serve() { throw new System.NotImplementedException(); }
	public void _ResetPlayers() { throw new System.NotImplementedException(); }
	public void _Block() { throw new System.NotImplementedException(); }
}
