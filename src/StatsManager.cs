/*
 * Drives the match statistics panel, which has a team comparison tab and an individual tab for
 * either side's players, over all sets or one set. Awake keeps a single instance in a static field
 * so the static BackBtnPressed can reach it. Start localizes labels, opens the team tab, turns off
 * touch on the summary buttons and fills the team totals. Tab buttons swap panels, and the current
 * tab's button is made non-interactable. Team data comes from GameControl.matchSummaryData and
 * player stats from the PlayerTeam and OtherTeam singletons, and rows follow the match's teamA and
 * teamB order.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StatsManager : MonoBehaviour
{

 /// <summary>
 /// Set by the first StatsManager to wake, and later instances destroy their object. The static
 /// BackBtnPressed needs this to be set.
 /// </summary>
 protected static StatsManager instance;
	public GameObject statsPanel;
	public GameObject teamStatsPanel;
	public GameObject individualStatsPanel;
	public Button individualPlayerTeamStatsBtn;
	public Button individualOtherTeamStatsBtn;
	public Button teamStatsBtn;
	public Text individualPlayerTeamStatsText;
	public Text individualOtherTeamStatsText;
	public Text teamStatsText;
	public Text titleBar1;
	public Text titleBar21;
	public Text titleBar22;
	public Text team1NameText;
	public Text team2NameText;
	public Image team1FlagImg;
	public Image team2FlagImg;
	public Text attackText;
	public Text blockText;
	public Text serveText;
	public Text errorsText;
	public Text balanceText;
	public Text team1AttackPointText;
	public Text team1ServePointText;
	public Text team1BlockPointText;
	public Text team1ErrorsPointText;
	public Text team1TotalPointText;
	public Text team2AttackPointText;
	public Text team2ServePointText;
	public Text team2BlockPointText;
	public Text team2ErrorsPointText;
	public Text team2TotalPointText;
	public Image teamFlagImg;
	public Text teamName;
	public Text playerName;
	public Text pointsName;
	public Text attackName;
	public Text blockName;
	public Text servName;
	public Text errorsName;
	public GameObject[] playersStats;
	public Button[] setsButton;
	public Text setsAllText;
	
	/// <summary>
	/// The team whose players the individual tab shows. InitIndividualTeam1Stats or
	/// InitIndividualTeam2Stats sets it, so SetValues and SetValuesAllSets must run after one of
	/// them.
	/// </summary>
	BaseTeam _team;

	void Awake()
	{
		if (instance == null)
		{
			instance =  this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}
	}


	// Use this for initialization
	void Start ()
	{
		teamStatsPanel.SetActive (true);
		individualStatsPanel.SetActive (false);

		teamStatsBtn.interactable = false;
		individualPlayerTeamStatsBtn.interactable = true;
		individualOtherTeamStatsBtn.interactable = true;
		
		// Requires a MatchSummaryButtons component on the main camera. Touch stays off until
		// _BackBtnPressed turns it back on.
		Camera.main.GetComponent<MatchSummaryButtons> ().touchEnabled = false;
		
		individualOtherTeamStatsText.text = TextManager.Get ("INDIVIDUAL");
		individualPlayerTeamStatsText.text = TextManager.Get ("INDIVIDUAL");
		teamStatsText.text = TextManager.Get ("MATCH");
		titleBar1.text = TextManager.Get ("STATS");
		titleBar21.text = TextManager.Get ("MATCH");
		titleBar22.text = TextManager.Get ("INDIVIDUAL STATS");
		playerName.text = TextManager.Get ("PLAYER");
		pointsName.text = TextManager.Get ("PTS");
		attackName.text = TextManager.Get ("ATTACK");
		blockName.text = TextManager.Get ("BLOCK");
		servName.text = TextManager.Get ("SERV");
		errorsName.text = TextManager.Get ("ERROR");
		setsAllText.text = TextManager.Get("SETS ALL");

		InitTeamStats ();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void InitTeamStats()
	{
		try {
			MatchSummaryData data = GameControl.matchSummaryData;
			
			team1NameText.text = data.match.teamA.StateToDisplay ();
			team2NameText.text = data.match.teamB.StateToDisplay ();
			
			// The player's team name gets the first color and the opponent the second, whichever
			// side the player is on.
			if (data.match.teamA.id == GameControl.playerTeamId) {
				team1NameText.color = new Color32(2, 121, 209, 255);
				team2NameText.color = new Color32(135, 141, 147, 255);
			} else {
				team2NameText.color = new Color32(2, 121, 209, 255);
				team1NameText.color = new Color32(135, 141, 147, 255);
			}
			
			//Set flags
			Sprite s = Resources.Load<Sprite>("Flags/"+data.match.teamA.state);
			team1FlagImg.sprite = s;
			s = Resources.Load<Sprite>("Flags/"+data.match.teamB.state);
			team2FlagImg.sprite = s;
			
			attackText.text = TextManager.Get ("ATTACK_2");
			blockText.text = TextManager.Get ("BLOCK_2");
			serveText.text = TextManager.Get ("SERVE_2");
			errorsText.text = TextManager.Get ("ERRORS_2");
			balanceText.text = TextManager.Get ("BALANCE_2");
			
			
			int pointsAttackTeam1 = 0;
			int pointsAttackTeam2 = 0;
			int pointsBlockTeam1 = 0;
			int pointsBlockTeam2 = 0;
			int pointsServeTeam1 = 0;
			int pointsServeTeam2 = 0;
			int pointsErrorTeam1 = 0;
			int pointsErrorTeam2 = 0;
			int pointsBalanceTeam1 = 0;
			int pointsBalanceTeam2 = 0;
			
			// Both teams must have at least 12 entries in playersAll. The Team1 sums here come
			// from PlayerTeam and the Team2 sums from OtherTeam, not from teamA and teamB.
			for (int i = 0; i < 12; i++) {
				BasePlayer player1 = PlayerTeam.GetInstance().playersAll[i];
				BasePlayer player2 = OtherTeam.GetInstance().playersAll[i];
				
				pointsAttackTeam1 += player1.Stats.getAttackWinAll ();
				pointsAttackTeam2 += player2.Stats.getAttackWinAll ();
				pointsBlockTeam1 += player1.Stats.getBlockWinAll ();
				pointsBlockTeam2 += player2.Stats.getBlockWinAll ();
				pointsServeTeam1 += player1.Stats.getServeWinAll ();
				pointsServeTeam2 += player2.Stats.getServeWinAll ();
				pointsErrorTeam1 += player1.Stats.getOpponentErrorAll ();
				pointsErrorTeam2 += player2.Stats.getOpponentErrorAll ();
			}
			
			// A balance adds a team's own attack, block and serve wins to the opponent-error count
			// from the other team's players. Example: attack 20, block 5, serve 3 and 7 errors
			// from the other team give 35.
			pointsBalanceTeam1 = pointsAttackTeam1 + pointsBlockTeam1 + pointsServeTeam1 + pointsErrorTeam2;
			pointsBalanceTeam2 = pointsAttackTeam2 + pointsBlockTeam2 + pointsServeTeam2 + pointsErrorTeam1;
			
			// Maps the player and other sums onto the teamA and teamB rows: if the player is
			// teamB, the PlayerTeam sums go in the team2 row. Each row's errors column shows the
			// count from the other team's players, in line with the balance formula.
			if (data.match.teamA.id == GameControl.playerTeamId) {
				team1AttackPointText.text = pointsAttackTeam1.ToString ();
				team1BlockPointText.text = pointsBlockTeam1.ToString ();
				team1ServePointText.text = pointsServeTeam1.ToString ();
				team1ErrorsPointText.text = pointsErrorTeam2.ToString ();
				team1TotalPointText.text = pointsBalanceTeam1.ToString ();
				
				team2AttackPointText.text = pointsAttackTeam2.ToString ();
				team2BlockPointText.text = pointsBlockTeam2.ToString ();
				team2ServePointText.text = pointsServeTeam2.ToString ();
				team2ErrorsPointText.text = pointsErrorTeam1.ToString ();
				team2TotalPointText.text = pointsBalanceTeam2.ToString ();
			} else {
				team2AttackPointText.text = pointsAttackTeam1.ToString ();
				team2BlockPointText.text = pointsBlockTeam1.ToString ();
				team2ServePointText.text = pointsServeTeam1.ToString ();
				team2ErrorsPointText.text = pointsErrorTeam2.ToString ();
				team2TotalPointText.text = pointsBalanceTeam1.ToString ();
				
				team1AttackPointText.text = pointsAttackTeam2.ToString ();
				team1BlockPointText.text = pointsBlockTeam2.ToString ();
				team1ServePointText.text = pointsServeTeam2.ToString ();
				team1ErrorsPointText.text = pointsErrorTeam1.ToString ();
				team1TotalPointText.text = pointsBalanceTeam2.ToString ();
			}
		}
		catch (NullReferenceException)
		{
			Debugger.Log("StatsManager - NullReferenceException");
		}
	}

	void InitIndividualTeam1Stats()
	{
		MatchSummaryData data = GameControl.matchSummaryData;
		// Picks whichever singleton plays as teamA, so the tab reached through
		// InvidualPlayerBtnPressed shows teamA even when the player is teamB.
		if (data.match.teamA.id == GameControl.playerTeamId) {
			_team = PlayerTeam.GetInstance();
		} else {
			_team = OtherTeam.GetInstance();	
		}		
		//Set flags
		teamFlagImg.sprite = Resources.Load<Sprite>("Flags/"+data.match.teamA.state);
		teamName.text = data.match.teamA.StateToDisplay ().ToUpper();
		
		// Index 0 is the all-sets button, the same one AllBtnPressed selects, so the tab always
		// opens on all-sets totals.
		ResetSetsBtn(0);
		SetValuesAllSets ();
	}
	
	void InitIndividualTeam2Stats()
	{
		MatchSummaryData data = GameControl.matchSummaryData;
		if (data.match.teamB.id == GameControl.playerTeamId) {
			_team = PlayerTeam.GetInstance();		
		} else {
			_team = OtherTeam.GetInstance();
		}
		
		//Set flags
		teamFlagImg.sprite = Resources.Load<Sprite>("Flags/"+data.match.teamB.state);
		teamName.text = data.match.teamB.StateToDisplay ().ToUpper();
		
		ResetSetsBtn(0);
		SetValuesAllSets ();		
	}
	
	void SetValues(int currentSet)
	{
		// playersStats must have at least as many entries as playersAll, each with a PlayerStats
		// component. Points add the set's attack, block and serve wins but not opponent errors, so
		// 4, 1 and 2 give 7. Attack reads wins/attempts, such as 4/9.
		for (int i = 0; i < _team.playersAll.Length; i++) {
			BasePlayer player = _team.playersAll[i];
			PlayerStats playerStats = playersStats [i].GetComponent<PlayerStats> ();
			int points = player.Stats.getAttackWin (currentSet) + player.Stats.getBlockWin (currentSet) + player.Stats.getServeWin (currentSet);
			playerStats.PlayerName = player.PlayerName;
			playerStats.Points = Convert.ToString(points);
			playerStats.Attack = player.Stats.getAttackWin (currentSet) + "/" + player.Stats.getAttackAttempt (currentSet);
			playerStats.Block = player.Stats.getBlockWin (currentSet) + "/" + player.Stats.getBlockAttempt (currentSet);
			playerStats.Serve = player.Stats.getServeWin (currentSet) + "/" + player.Stats.getServeAttempt (currentSet);
			playerStats.Errors = Convert.ToString(player.Stats.getOpponentError (currentSet));
		}
	}
	
	/// <summary>
	/// Same layout as SetValues, but with the all-sets totals instead of one set.
	/// </summary>
	void SetValuesAllSets()
	{
		for (int i = 0; i < _team.playersAll.Length; i++) {
			BasePlayer player = _team.playersAll[i];
			PlayerStats playerStats = playersStats [i].GetComponent<PlayerStats> ();
			int points = player.Stats.getAttackWinAll () + player.Stats.getBlockWinAll () + player.Stats.getServeWinAll ();
			playerStats.PlayerName = player.PlayerName;
			playerStats.Points = Convert.ToString(points);
			playerStats.Attack = player.Stats.getAttackWinAll () + "/" + player.Stats.getAttackAttemptAll ();
			playerStats.Block = player.Stats.getBlockWinAll () + "/" + player.Stats.getBlockAttemptAll ();
			playerStats.Serve = player.Stats.getServeWinAll () + "/" + player.Stats.getServeAttemptAll ();
			playerStats.Errors = Convert.ToString(player.Stats.getOpponentErrorAll ());
		}
	}
	/// <summary>
	/// Static entry point for callers without a reference. It forwards to the single instance.
	/// </summary>
	public static void BackBtnPressed()
	{
		instance._BackBtnPressed();
	}
	
	public void _BackBtnPressed ()
	{
		Camera.main.GetComponent<MatchSummaryButtons> ().touchEnabled = true;
		statsPanel.SetActive (false);
		
	}
	
	/// <summary>
	/// Shows teamA's players, whichever side the player is on, and disables this tab's button to
	/// mark it as current.
	/// </summary>
	public void InvidualPlayerBtnPressed ()
	{
		teamStatsBtn.interactable = true;
		individualPlayerTeamStatsBtn.interactable = false;
		individualOtherTeamStatsBtn.interactable = true;
		
		InitIndividualTeam1Stats ();
		individualStatsPanel.SetActive (true);
		teamStatsPanel.SetActive (false);
	}

	public void TeamsBtnPressed ()
	{
		// Recomputes the totals from the current stats each time the tab opens.
		InitTeamStats ();
		individualStatsPanel.SetActive (false);
		teamStatsPanel.SetActive (true);
		teamStatsBtn.interactable = false;
		individualPlayerTeamStatsBtn.interactable = true;
		individualOtherTeamStatsBtn.interactable = true;
	}
	
	public void InvidualOtherBtnPressed ()
	{
		teamStatsBtn.interactable = true;
		individualPlayerTeamStatsBtn.interactable = true;
		individualOtherTeamStatsBtn.interactable = false;
		
		InitIndividualTeam2Stats ();
		individualStatsPanel.SetActive (true);
		teamStatsPanel.SetActive (false);
	}
	
	/// <summary>
	/// The number passed to SetValues, 1 to 5, also selects the button in setsButton. The array
	/// therefore holds the all-sets button at 0 and the sets at 1 to 5.
	/// </summary>
	public void Set1BtnPressed ()
	{
		SetValues (1);
		ResetSetsBtn(1);
	}
	public void Set2BtnPressed ()
	{
		SetValues (2);
		ResetSetsBtn(2);
	}
	public void Set3BtnPressed ()
	{
		SetValues (3);
		ResetSetsBtn(3);
	}
	public void Set4BtnPressed ()
	{
		SetValues (4);
		ResetSetsBtn(4);
	}
	public void Set5BtnPressed ()
	{
		SetValues (5);
		ResetSetsBtn(5);
	}
	public void AllBtnPressed ()
	{
		SetValuesAllSets ();
		ResetSetsBtn(0);
	}

	/// <summary>
	/// Only the button at pos becomes non-interactable, which marks the current selection. A pos
	/// outside the array leaves every button interactable.
	/// </summary>
	void ResetSetsBtn(int pos)
	{
		for (int i = 0; i < setsButton.Length; i++) {
			if(i==pos)
				setsButton[i].interactable = false;
			else
				setsButton[i].interactable = true;
		}
	}
}
