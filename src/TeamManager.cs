/*
 * Drives a team statistics panel. A static call fills a table of player rows with numbers for one
 * set or for the whole match. For the player's own team, it also lets the user queue substitutions
 * with two clicks. UpdateStatistics stores the team, shows or hides the change controls, and
 * renders the set in play; the set buttons then re-render through SetValues or SetValuesAllSets.
 * The button handlers share choosePlayerPos, chooseReservePlayerPos and currentDisplaySet. Each
 * pending substitution goes into the team's playersWaitingForChanges map, with the player going
 * off as the first element and the one coming on as the second.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class TeamManager : MonoBehaviour
{
    //skrypt singleton
    protected static TeamManager instance;

    public GameObject statsPanelObj;
    public GameObject infoPanelObj;
    public GameObject instructionPanelObj;
    public Text infoText;
    public Text tapToContinueText;
    public Button instructionBtn;

    public Text continueBtnText;
    public Text msgText;
    public Image teamFlagImg;
    public Text teamName;
	public Text playerName;
    public Text pointsName;
    public Text attackName;
    public Text blockName;
    public Text servName;
    public Text errorsName;
    public Text changesLeft;
    private BaseTeam _team;
    /// <summary>
    /// Rows are indexed by player position, and most loops here read indexes 0 to 11. The clicked
    /// change button's parent must be named with its row index, because ChangeBtnPressed parses
    /// that name.
    /// </summary>
    public GameObject[] playersStats;
    /// <summary>
    /// Index 0 is the all-sets button and index n is the button for set n, matching the values the
    /// handlers pass to ResetSetsBtn.
    /// </summary>
    public Button[] setsButton;
    public Text setsAllText;
    private bool isPlayerTeam = false;
    /// <summary>
    /// -1 means no outgoing player has been picked yet; otherwise it holds the row index of the
    /// first click.
    /// </summary>
    private int choosePlayerPos = -1;
    private int chooseReservePlayerPos = -1;
    /// <summary>
    /// Holds the set currently shown, with 0 meaning all sets. It is -1 until the first render, and
    /// change clicks only count while it equals MatchLogic.CurrentSet().
    /// </summary>
    private int currentDisplaySet = -1;

    void Awake()
    {
        //Tworzymy singleton
        if (instance == null)
        {
            // The first instance to wake becomes the one the static entry points use; any later
            // copy destroys its whole GameObject.
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
		// Labels are looked up once; msgText is later overwritten with whichever warning
		// ChangeBtnPressed shows.
		playerName.text = TextManager.Get("PLAYER");
		pointsName.text = TextManager.Get("PTS");
		attackName.text = TextManager.Get("ATTACK");
		blockName.text = TextManager.Get("BLOCK");
		servName.text = TextManager.Get("SERV");
		errorsName.text = TextManager.Get("ERROR");
		continueBtnText.text = TextManager.Get("KONTYNUUJ");
        setsAllText.text = TextManager.Get("SETS ALL");
        msgText.text = TextManager.Get("You've used all 6 changes in this set");
        this.tapToContinueText.text = TextManager.Get("TAP TO CONTINUE STATS");
        this.infoText.text = TextManager.Get("INSTRUCTION STATS");
    }

    public static void UpdateStatistics(BaseTeam baseTeam, Team team, bool isPlayerTeam)
    {
        // Needs an instance that has run Awake; without one, instance is null and this call
        // throws.
        TeamManager.instance._UpdateStatistics(baseTeam, team, isPlayerTeam);
    }

    private void _UpdateStatistics(BaseTeam baseTeam, Team team, bool isPlayerTeam)
    {
        SetChangesBtnVisible(isPlayerTeam);
        
        changesLeft.gameObject.SetActive(isPlayerTeam);
        instructionBtn.gameObject.SetActive(isPlayerTeam);
                
        // The field must be set before SetValues, which shows change buttons only when this flag
        // is true and the set in play is displayed.
        this.isPlayerTeam = isPlayerTeam;

        this.teamName.text = team.StateToDisplay().ToUpper();
		this.teamFlagImg.sprite = Resources.Load<Sprite>("Flags/" + team.state);
        // _team must be stored before ResetChanges and SetValues, because both read its player
        // list and swap maps.
        this._team = baseTeam;

        this.ResetChanges();
        // Disables the button of the set in play so that it reads as selected.
        this.ResetSetsBtn(MatchLogic.CurrentSet());
        this.SetValues(MatchLogic.CurrentSet());
    }

    private void SetValues(int currentSet)
    {
        // Clears any half-finished substitution, so switching the displayed set abandons it.
        this.ResetChanges();
        // Change buttons appear only for the set in play; past sets are read-only.
        if (currentSet == MatchLogic.CurrentSet())
        {
            SetChangesBtnVisible(isPlayerTeam);
        }
        else
        {
            SetChangesBtnVisible(false);
        }

        // next sets
        if (currentSet > MatchLogic.CurrentSet())
        {
            // Later sets have no data yet, so their rows show dashes. currentDisplaySet keeps its
            // previous value, and player names are left as they were.
            this.ResetPlayersList();
            return;
        }

        // current sets
        currentDisplaySet = currentSet;
        // Shows the team's remaining substitution count as stored on the team, whatever set is
        // displayed.
        this.changesLeft.text = TextManager.Get("CHANGES LEFT") + this._team.changesInPlayers;
                
        // Assumes playersStats has at least as many rows as playersAll.
        for(int i=0; i<_team.playersAll.Length; i++)
        {
            BasePlayer _player = this._team.playersAll[i];
            PlayerStats playerComp = this.playersStats[i].GetComponent<PlayerStats>();
            
            // Points are won attacks plus won blocks plus won serves; for example, 3 + 1 + 2 = 6
            // for that set.
            int pointsAll = _player.Stats.getAttackWin(currentSet) + _player.Stats.getBlockWin(currentSet) + _player.Stats.getServeWin(currentSet);
            // A row shows numbers if the player is on court or took part in a completed swap,
            // judged by the team's present state rather than the displayed set. A reserve also
            // shows numbers if any attempt or opponent error was logged in that set. An untouched
            // reserve gets dashes instead of 0/0.
            bool displayAll = false;
            //Display all stats
            if(
                    _team.playersAfterChanges.FirstContainsKey(i) || 
                    _team.playersAfterChanges.FirstContainsValue(i) || 
                    !_player.ReservePlayer                          //player is on court
            )
            {
                displayAll = true;
            }
            else if(
                _player.Stats.getBlockAttempt(currentSet) != 0 ||
                _player.Stats.getAttackAttempt(currentSet) != 0 ||
                _player.Stats.getServeAttempt(currentSet)  != 0 ||
                _player.Stats.getOpponentError(currentSet) != 0
            )
            {
                displayAll = true;
            }

            //player name
            playerComp.PlayerName = _player.PlayerName;

            // points
            playerComp.Points = (displayAll) ? Convert.ToString(pointsAll) : " - ";

            //attack
            playerComp.Attack = (displayAll) ? _player.Stats.getAttackWin(currentSet) + "/" + _player.Stats.getAttackAttempt(currentSet) : "-";
            
            //block
            playerComp.Block = (displayAll) ? _player.Stats.getBlockWin(currentSet) + "/" + _player.Stats.getBlockAttempt(currentSet) : "-";
            
            //service           
            playerComp.Serve = (displayAll) ? _player.Stats.getServeWin(currentSet) + "/" + _player.Stats.getServeAttempt(currentSet) : "-";
                        
            //errors
            playerComp.Errors = (displayAll) ? Convert.ToString(_player.Stats.getOpponentError(currentSet)) : "-";
        }
        
    }


    /// <summary>
    /// Display stats for all sets
    /// </summary>
    private void SetValuesAllSets()
    {
        this.ResetChanges();

        // 0 marks the all-sets view; ChangeBtnPressed only acts when this equals
        // MatchLogic.CurrentSet().
        currentDisplaySet = 0;
        SetChangesBtnVisible(false);        
        this.changesLeft.text = TextManager.Get("CHANGES LEFT") + this._team.changesInPlayers;

        for (int i = 0; i < _team.playersAll.Length; i++)
        {
            BasePlayer _player = this._team.playersAll[i];
            PlayerStats playerComp = this.playersStats[i].GetComponent<PlayerStats>();

            // Same rule as SetValues, except that the attempt and error counts are summed over all
            // sets.
            bool displayAll = false;
            //Display all stats
            if (
                    _team.playersAfterChanges.FirstContainsKey(i) ||
                    _team.playersAfterChanges.FirstContainsValue(i) ||
                    !_player.ReservePlayer                          //player is on court
            )
            {
                displayAll = true;
            }
            else if (
                //All sets
                _player.Stats.getBlockAttemptAll() != 0 ||
                _player.Stats.getAttackAttemptAll() != 0 ||
                _player.Stats.getServeAttemptAll() != 0 ||
                _player.Stats.getOpponentErrorAll() != 0
            )
            {
                displayAll = true;
            }

            int pointsAll = _player.Stats.getAttackWinAll() + _player.Stats.getBlockWinAll() + _player.Stats.getServeWinAll();
            //player name
            playerComp.PlayerName = _player.PlayerName;

            //points
            playerComp.Points = (displayAll) ? Convert.ToString(pointsAll) : " - ";

            //attack
            playerComp.Attack = (displayAll) ? _player.Stats.getAttackWinAll() + "/" + _player.Stats.getAttackAttemptAll() : "-";

            //block
            playerComp.Block = (displayAll) ? _player.Stats.getBlockWinAll() + "/" + _player.Stats.getBlockAttemptAll() : "-";

            //serve
            playerComp.Serve = (displayAll) ? _player.Stats.getServeWinAll() + "/" + _player.Stats.getServeAttemptAll() : "-";
                                    
            //errors
            playerComp.Errors = (displayAll) ? Convert.ToString(_player.Stats.getOpponentErrorAll()) : "-";
        }
    }

    private void ResetPlayersList()
    {
        // Blanks the numbers on every row but leaves the player names untouched.
        foreach (GameObject pCompObj in this.playersStats)
        {
            PlayerStats playerComp = pCompObj.GetComponent<PlayerStats>();
            playerComp.Points = "-";
            playerComp.Attack = "-";
            playerComp.Block = "-";
            playerComp.Serve = "-";
            playerComp.Errors = "-";
        }
    }

    public void Set1BtnPressed()
    {
        // Each set button renders its set, then disables its own button to show it as selected.
        SetValues(1);
        ResetSetsBtn(1);

    }

    public void Set2BtnPressed()
    {
        SetValues(2);
        ResetSetsBtn(2);
    }

    public void Set3BtnPressed()
    {
        SetValues(3);
        ResetSetsBtn(3);
    }

    public void Set4BtnPressed()
    {
        SetValues(4);
        ResetSetsBtn(4);
    }

    public void Set5BtnPressed()
    {
        SetValues(5);
        ResetSetsBtn(5);
    }

    public void AllBtnPressed()
    {
        SetValuesAllSets();
        ResetSetsBtn(0);
    }

    public void ChangeBtnPressed(BaseEventData data)
    {
        // The first click on an on-court player picks who goes off, and the second click on a
        // highlighted row picks who comes on. Clicks are ignored for the opponent team, when
        // nothing is selected, or while another set is displayed.
        if (!isPlayerTeam) { return; }
        if (data.selectedObject == null) { return; }
        if (currentDisplaySet != MatchLogic.CurrentSet()) { return; }

        Debug.Log("ChangeBtnPressed " + data.selectedObject.transform.parent.name);
        int playerPos = -1;
        // If the parent's name is not an integer, TryParse fails and the click does nothing.
        if (Int32.TryParse(data.selectedObject.transform.parent.name, out playerPos))
        {
            // Selection of two players to swap has finished. Do not proceed.
            if (!playersStats[playerPos].GetComponent<PlayerStats>().changeBtn.enabled)
            {
                return;
            }

            //Click the same button to unselect during the first click.
            if (playerPos == choosePlayerPos)
            {
                ResetChanges();
                return;
            }

            // Select the first player to display choices of players available for substitution.
            // Do not proceed if all limits have been exhausted
            if (choosePlayerPos == -1)
            {
                // Do not allow the first click if all substitutions have been made that set.
                // Do not warn about this if attempting to substitute a non-starting player.
                // Swaps still waiting for the next dead ball will each use one of them.
                if(_team.changesInPlayers <= _team.playersWaitingForChanges.Count && playerPos < 6)
                {
                    // For example, with changesInPlayers at 2 and two swaps pending, 2 <= 2 blocks
                    // a starter in row 4, while a click on row 8 skips this check.
                    msgText.text = TextManager.Get("You've used all 6 changes in this set");
                    infoPanelObj.SetActive(true);
                    return;
                }
                else if (
                    _team.playersAfterChanges.FirstContainsKey(playerPos) ||
                    _team.playersWaitingForChanges.FirstContainsKey(playerPos) 
                )
                {
                    // A player who is already the outgoing side of a completed or pending swap
                    // cannot be the first pick again.
                    msgText.text = TextManager.Get("This player has already used change limit");
                    infoPanelObj.SetActive(true);
                    return;
                }
                else
                {
                    // Once both checks pass, the row becomes the outgoing choice and the other
                    // rows are re-highlighted.
                    ChoosePlayerToChange(playerPos);
                }
            }
            // Press the second button to make a choice.
            else if (choosePlayerPos != -1)
            {                
                // Any enabled second button completes the pair; a second click on the first pick
                // was already handled above as an unselect.
                ChooseReservePlayerToChange(playerPos);
            }
            
        }
    }

    /// <summary>
    /// Select player to replace
    /// </summary>
    /// <param name="playerPos"></param>
    private void ChoosePlayerToChange(int playerPos)
    {
        // Marks the first pick with the out icon, then greys and disables every other row except
        // the valid incoming choices.
        choosePlayerPos = playerPos;
        Button _chBtn = playersStats[playerPos].GetComponent<PlayerStats>().changeBtn;
        _chBtn.image.sprite = Resources.Load<Sprite>("TeamManager/out");
        // False when this player came on in a completed or pending swap; such a player can only be
        // swapped back for the one they replaced.
        bool changeAvailable = this.PlayerChangeIsAvailable(playerPos);

        // The fixed count of 12 assumes twelve rows in playersStats.
        for (int i = 0; i < 12; i++)
        {
            if (i == playerPos)
            {
                continue;
            }
            _chBtn = playersStats[i].GetComponent<PlayerStats>().changeBtn;

            if(!changeAvailable)
            {
                // The only row left enabled is the player this one replaced.
                int chPos = this.ReservePlayerPosition(playerPos);
                if (i != chPos) 
                {
                    playersStats[i].GetComponent<Image>().color = new Color32(0, 0, 0, 120);
                    _chBtn.enabled = false;
                    _chBtn.image.color = new Color32(0, 0, 0, 0);
                    _chBtn.image.sprite = null;
                }
                else
                {
                    _chBtn.enabled = true;
                    _chBtn.image.sprite = Resources.Load<Sprite>("TeamManager/in");
                    _chBtn.image.color = new Color32(255, 255, 255, 255);
                }
            }
            else if (!this.ChangeIsAvailable(i)) 
            {
                playersStats[i].GetComponent<Image>().color = new Color32(0, 0, 0, 120);
                _chBtn.enabled = false;
                _chBtn.image.color = new Color32(0, 0, 0, 0);
                _chBtn.image.sprite = null;
            }
            else
            {
                _chBtn.enabled = true;
                _chBtn.image.sprite = Resources.Load<Sprite>("TeamManager/in");
                _chBtn.image.color = new Color32(255, 255, 255, 255);
            }
        }
    }

    void ChooseReservePlayerToChange(int reservePlayerPos)
    {
        chooseReservePlayerPos = reservePlayerPos;

        // The flags flip immediately, so the ResetChanges at the end gives the incoming player a
        // change button and hides the outgoing one's.
        this._team.playersAll[choosePlayerPos].ReservePlayer = true;
        this._team.playersAll[choosePlayerPos].IsAvailableChanges = false;
        this._team.playersAll[chooseReservePlayerPos].ReservePlayer = false;

        // If the outgoing player came on in a pending swap, the only allowed choice is the player
        // they replaced. That cancels the pending pair through its key instead of adding a reverse
        // pair; for example, pending (2, 7) followed by clicks on 7 then 2 removes key 2.
        if (this._team.playersWaitingForChanges.FirstContainsValue(choosePlayerPos) )
        {
            this._team.playersWaitingForChanges.RemoveKeys(chooseReservePlayerPos);
        }
        else
        {
            // Otherwise records a new pending pair, going off first and coming on second. It then
            // counts against changesInPlayers in the limit check of ChangeBtnPressed.
            this._team.playersWaitingForChanges.Add(choosePlayerPos, chooseReservePlayerPos);
        }
        ResetChanges();
    }

    public static void BackBtnPressed() {
        instance._BackBtnPressed();
    }

    public void _BackBtnPressed()
    {
        // Each press closes only the topmost layer: the instruction panel first, then the info
        // panel, then an unfinished selection, and only then the stats panel itself. The click
        // sound plays in every case.
        if(instructionPanelObj.activeSelf)
        {
            instructionPanelObj.SetActive(false);
        }
        else if(infoPanelObj.activeSelf)
        {
            infoPanelObj.SetActive(false);

        }
        else if (choosePlayerPos != -1)
        {
            ResetChanges();
        }
        else
        {
            this.statsPanelObj.SetActive(false);
        }
        SoundManager.PlaySound("btnClick");
    }

    public void ContinueBtnPressed()
    {
        SoundManager.PlaySound("btnClick");
        this.infoPanelObj.SetActive(false);
    }

    public void InfoBtnPressed()
    {
        instructionPanelObj.SetActive(true);
    }

    public void CloseInstructionBtnPressed()
    {
        Debugger.Log("Close");
        instructionPanelObj.SetActive(false);
    }

    private void ResetSetsBtn(int pos)
    {
        // Makes only the button at pos non-interactable so it reads as selected; all others become
        // clickable again.
        for (int i = 0; i < this.setsButton.Length; i++)
        {
            Button setBtn = this.setsButton[i];
            if (i == pos)
            {
                setBtn.interactable = false;
            }
            else
            {
                setBtn.interactable = true;
            }
        }
    }

    private void ResetChanges()
    {
        // Redraws the change buttons from the ReservePlayer flags. On-court players get the change
        // icon and an enabled button; reserves get a transparent, disabled one. Row tints are
        // cleared and both selections reset to -1.
        for (int i = 0; i < 12; i++)
        {
            Button _chBtn = playersStats[i].GetComponent<PlayerStats>().changeBtn;
            
            // if not reserve player, active bttn.
            if (!this._team.playersAll[i].ReservePlayer) 
            {
                _chBtn.image.sprite = Resources.Load<Sprite>("TeamManager/ikonka_zmiany");
                _chBtn.enabled = true;
                _chBtn.image.color = new Color32(255, 255, 255, 255);
            }
            else 
            {
                _chBtn.image.sprite = null;
                _chBtn.enabled = false;
                _chBtn.image.color = new Color32(0, 0, 0, 0);
            }

            playersStats[i].GetComponent<Image>().color = new Color32(0, 0, 0, 0);
        }
        choosePlayerPos = -1;
        chooseReservePlayerPos = -1;
    }

    public bool PlayerChangeIsAvailable(int playerPosition)
    {
        int replacedPlayerPos = -1;
        int pendingReplacedPlayerPos = -1;
        // True unless the player is the incoming side of a completed or pending swap; the outgoing
        // positions found by the lookups are discarded.
        bool cameOnInCompletedSwap = this._team.playersAfterChanges.TryGetBySecond(playerPosition, out replacedPlayerPos);
        bool cameOnInPendingSwap = this._team.playersWaitingForChanges.TryGetBySecond(playerPosition, out pendingReplacedPlayerPos);
        return !(cameOnInCompletedSwap || cameOnInPendingSwap);
    }

    //indentifing with position in int containers (arrays)
    public int ReservePlayerPosition(int reservePlayerPosition)
    {
        int replacedPlayerPos = -1;
        // Returns the player this one replaced, checking completed swaps before pending ones, or
        // -1 if they came on in neither.
        if (this._team.playersAfterChanges.TryGetBySecond(reservePlayerPosition, out replacedPlayerPos))
        {
            return replacedPlayerPos;
        }
        else
        {
            if(this._team.playersWaitingForChanges.TryGetBySecond(reservePlayerPosition, out replacedPlayerPos))
            {
                return replacedPlayerPos;
            }
        }
        return -1;
    }

    private bool IsReservePlayer(int playerPosition)
    {
        return this._team.playersAll[playerPosition].ReservePlayer;
    }

    public bool ChangeIsAvailable(int reservePlayerPos)
    {
        // Only current reserves qualify, and only when they are on neither side of any completed
        // or pending swap; on-court players always get false.
        bool isReservePlayer = this.IsReservePlayer(reservePlayerPos);

        if (isReservePlayer)
        {
            bool inCompletedSwap = this._team.playersAfterChanges.FirstContainsKey(reservePlayerPos) || this._team.playersAfterChanges.FirstContainsValue(reservePlayerPos);
            bool inPendingSwap = this._team.playersWaitingForChanges.FirstContainsKey(reservePlayerPos) || this._team.playersWaitingForChanges.FirstContainsValue(reservePlayerPos);
            return !(inCompletedSwap || inPendingSwap);
        }
        return false;
    }

    public bool PlayerLock(int playerPosition)
    {
        // True while the player is on either side of a pending swap; completed swaps are not
        // checked.
        bool isGoingOff = this._team.playersWaitingForChanges.FirstContainsKey(playerPosition);
        bool isComingOn = this._team.playersWaitingForChanges.FirstContainsValue(playerPosition);
        return isGoingOff || isComingOn;
    }

    /// <summary>
    /// Toggle the change buttons visible.
    /// </summary>
    /// <param name="visible"></param>
    private void SetChangesBtnVisible(bool visible)
    {
        // Shows or hides the whole change button object on all twelve rows, whereas ResetChanges
        // only enables and restyles the buttons.
        for (int i = 0; i < 12; i++)
        {
            Button chBtn = playersStats[i].GetComponent<PlayerStats>().changeBtn;
            chBtn.gameObject.SetActive(visible);
        }
    }
}
