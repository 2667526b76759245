/*
 * Runs the opponent side as one scene-wide team. Start sets six base positions and two bounds
 * boxes, then copies colors, names, logic levels and country from the match team that is not the
 * player's. Update can make players near the ball block while a player-team player is in a "scina"
 * animation, and CalcAutoHit randomly picks where a defender sends an attack and how well. Static
 * members forward to the instance that Awake keeps.
 */
using UnityEngine;
using System.Collections.Generic;

public class OtherTeam : BaseTeam {
	static private BaseTeam instance;
	static private OtherTeam tinstance; //just for shortcut in public getter
	
	public OtherTeam (){
	
	}
	
	
	protected void  Awake (){
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (this.gameObject);
		}
		// This also runs for duplicates, so tinstance keeps pointing at the first instance; the
		// statics below dereference these fields and depend on an Awake having run.
		tinstance = (OtherTeam)instance;
	}
	
	protected override void  Start (){
		base.Start();
		//1.locations
		basePositions = new Vector3[] {
			new Vector3(2.3f, .1f, 3.1f),
			new Vector3(0, .1f, 2.2f),
			new Vector3(-2.3f, 0.1f, 3.1f),
			new Vector3(-2.16f, 0.1f,  6.1f),
			new Vector3(0, .1f, 6.4f),
			new Vector3(2.16f, .1f, 6.1f)
		};

		bounds = new Bounds(new Vector3(0, 0, Court.HALF_HEIGHT / 2), 
			new Vector3(Court.HALF_WIDTH + Ball.BounceSpotScale.x, 200, 
				Court.HALF_HEIGHT / 2 + Ball.BounceSpotScale.x));
		boundsHalf = new Bounds(new Vector3(0, 0, Court.HEIGHT),  new Vector3(Court.WIDTH*2, 200, Court.HEIGHT));

		// These lines overwrite the extents and center set just above: the y extent becomes 20,
		// and the box shifts along z by 0.3 of the bounce spot's x scale.
		bounds.extents = new Vector3(Court.HALF_WIDTH + Ball.BounceSpotScale.x * .6f, 20, Court.HALF_HEIGHT / 2 + Ball.BounceSpotScale.x * .3f);
		bounds.center = new Vector3(0, 0, Court.HALF_HEIGHT / 2 + Ball.BounceSpotScale.x * .3f);
		boundsHalf.extents = new Vector3(Court.WIDTH*2, 20, Court.HEIGHT);

		// When there is no match, the inherited colors, names and stats stay as they are.
		Match match = GameControl.CurrentPlayerMatchToBePlayed();
		if(match != null)
		{
			//set shirt color to correct
			if(match.teamA.id != GameControl.playerTeamId)
			{
				SetColors(match.teamA.shirt, match.teamA.pants, match.teamA.arms);
				statServe = match.teamA.ServeLogicLevel();
				statDefense = match.teamA.DefenseLogicLevel();
				statAttack = match.teamA.AttackLogicLevel();
				statBlock = match.teamA.BlockLogicLevel();
				SetPlayerNames(match.teamA.names);
				SetPlayerStats();
				countryName = match.teamA.state;
			}
			else
			{
				SetColors(match.teamB.shirt, match.teamB.pants, match.teamB.arms);
				statServe = match.teamB.ServeLogicLevel();
				statDefense = match.teamB.DefenseLogicLevel();
				statAttack = match.teamB.AttackLogicLevel();
				statBlock = match.teamB.BlockLogicLevel();
				SetPlayerNames(match.teamB.names);
				SetPlayerStats();
				countryName = match.teamB.state;
			}			
		}


		
	}
	
	protected override void  Update (){
		base.Update();
		
		if (!boundsHalf.Contains (ball._GetTarget())) {
			bool playerScina = false;
	
			// Only the player team's first three players are checked, and a null animation name is
			// skipped.
			for(int i = 0; i < 3; i++)
			{
				string anim = PlayerTeam.GetInstance().players[i].skeleton.AnimationName;
				if(anim != null && anim.StartsWith("scina"))
				{
					playerScina = true;
					break;
				}
			}
		
			// Blocking is considered only while such an animation runs and at most 0.5 seconds
			// remain before the hit.
			if (!playerScina || Ball.TimeLeftToHit() > 0.5f) {
				return;
			}
			for (int i = 0; i < 3; i++) {
				// Each of the first three players within 2 units of the ball along x blocks, so
				// several can block at once.
				if (Mathf.Abs (ball.ballPos.x - players [i].playerPos.x) < 2) {
					players[i]._Block ();	
				}
			}
		}				

		
	}
	
	public override void  _Defend ( Vector3 ballTarget  ){
		base._Defend(ballTarget);
		if (boundsHalf.Contains (ball._GetTarget()) && !GameManager.IsTutorial) {
			this._Block();
		}
	}
	
	public override void  OnEvent ( EventName ev  ,   object data  ){
		base.OnEvent(ev, data);
	}
	
	public override void  CalcAutoHit (Dictionary<string, object> hitParams ){
		// There is no auto hit without a chosen player, while that player blocks, or while
		// Ball.IsServed is set.
		if (playerToHit == null || playerToHit.State == PlayerState.BLOCKING || Ball.IsServed) {
			return;
		}
		// hitParams must hold these six keys with these exact types; a missing key throws
		// KeyNotFoundException and a wrong type InvalidCastException.
		bool isShooting = (bool)hitParams["isShooting"];
		bool isIntelligentShot = (bool)hitParams["isIntelligentShot"];
		bool aimedShot = (bool)hitParams["aimedShot"];
		PlayerState state = (PlayerState)hitParams["state"];
		float shotQuality = (float)hitParams["shotQuality"];
		float shotAngle = (float)hitParams["shotAngle"];
		
		// Difficulty 2 gives 0 and 4 gives 0.2; a stat of 0.5 gives a zero modifier and 1 gives
		// 0.2.
		float difficultyMod = (GameManager.Difficulty - 2) * 0.1f;
		float defenseMod = (_StatDefense - 0.5f) * 0.4f;
		float attackMod = (_StatAttack - 0.5f) * 0.4f;
		if (isShooting && state != PlayerState.SERVING) {
			JS = GetOtherTeam().actionQuality / 3;			
			X = UnityEngine.Random.value;
            S00 = 0.99f-(JS-0.5f)/2+difficultyMod+defenseMod; //prevzete od scriptu TeamManager pre seriova-obranna-odpoved (blocking zones)
			// With JS 0.8 and zero modifiers, X above 0.93 sends the ball anywhere on the side
			// signed by the other team's bounds, X from 0.84 to 0.93 uses this team's sign and
			// costs 0.1 to 0.2 quality, and lower X gives a short aimed shot 0.5 to 3 deep.
			if (X > 0.99f - (JS - 0.5f) / 5 + difficultyMod / 5) {
				playerToHit.touched = true;
				playerToHit.shotTarget.x = UnityEngine.Random.Range(-Court.HALF_WIDTH,Court.HALF_WIDTH);
				playerToHit.shotTarget.y = 0;
				playerToHit.shotTarget.z = UnityEngine.Random.Range(0.5f,Court.HALF_HEIGHT)*Mathf.Sign(GetOtherTeam().bounds.center.z);
			} else if (X > S00) {
				playerToHit.touched = true;
				playerToHit.shotTarget.x = UnityEngine.Random.Range(-Court.HALF_WIDTH,Court.HALF_WIDTH);
				playerToHit.shotTarget.y = 0;
				playerToHit.shotTarget.z = UnityEngine.Random.Range(0.5f,Court.HALF_HEIGHT)*Mathf.Sign(bounds.center.z);
				qualModifier = UnityEngine.Random.Range(0.1f, 0.2f);
			} else {
				playerToHit.touched = true;
				playerToHit.aimedShot = true; //aj namierene i nenamierene...
				playerToHit.shotTarget.x = UnityEngine.Random.Range(-Court.HALF_WIDTH,Court.HALF_WIDTH);
				playerToHit.shotTarget.y = 0;
				playerToHit.shotTarget.z = UnityEngine.Random.Range(0.5f,3f)*Mathf.Sign(bounds.center.z); //pokrytel protihrac
			}
			// The base 0.6 plus two draws of up to 0.2 each spans 0.6 to 1.0 before the
			// difficulty, defense and qualModifier terms; an intelligent shot adds 0.5.
			playerToHit.shotQuality = 0.6f + UnityEngine.Random.Range(0f, 0.2f) + UnityEngine.Random.Range(0f, 0.2f) + UnityEngine.Random.Range(difficultyMod * 2f, 0f) + defenseMod / 2f - qualModifier;
			if (isIntelligentShot) {
				playerToHit.shotQuality += .5f;		
			}
		}
	}
	
	public override string  GetName (){
		return "Opponent";
	}
	

	//-------------statics------------
	public static Player FindClosestPlayer(Vector3 pos){
		return instance._FindClosestPlayer(pos);
	}
	
	public static void RevertPlayers(){
		instance._RevertPlayers();
	}
	
	public static void SwitchPlayers(){
		instance._SwitchPlayers();
	}
	
	public static void ClearPlayersTouched(){
		instance._ClearPlayersTouched();
	}
	
	public static bool ContainsPoint(Vector3 pt){
		return instance._ContainsPoint(pt);
	}
	
	public static bool PointOnTeamsHalf(Vector3 pt){
		return instance._PointOnTeamsHalf(pt);
	}
	
	/// <summary>
	/// PlayerToHit and GetInstance read tinstance, the OtherTeam-typed reference; the other statics
	/// go through the BaseTeam reference.
	/// </summary>
	public static Player PlayerToHit
		{
			get { return tinstance.playerToHit; }
		}
	
	public static void Serve(){		
		instance._Serve();
	}
	
	public static void ResetPlayers(){		
		instance._ResetPlayers();
	}
	
	public static OtherTeam GetInstance(){
		return tinstance;
	}
	
	public static float StatServe
		{
			get { return instance._StatServe; }
		}
	public static float StatDefense
		{
			get { return instance._StatDefense; }
		}
	public static float StatAttack
		{
			get { return instance._StatAttack; }
		}
	public static float StatBlock
		{
			get { return instance._StatBlock; }
		}
}
