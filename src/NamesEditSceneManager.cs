/*
 * Edits the player names of one team at a time and cycles through all loaded teams. Start loads
 * the team data and saved names, then opens on the team whose state matches
 * GameControl.namesEditor_firstCountry. A team switch or the back action first writes the visible
 * fields to PlayerNamesLoader under the current team. ReloadData then refills the fields, country
 * label and flag for the new index. Clicking a field records the field and its text, so StopInput
 * can restore that text if the edit ends empty.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

public class NamesEditSceneManager : MonoBehaviour
{	
	public GameObject popup;
	public Text titleText;
	public Text defaultText;
	public Text countryText;
	public Text popupText;
	public Text noText;
	public Text yesText;	
	public Text editPlayerText;
	public InputField[] inputFields;
    public Image flag;
    public GameObject InputWP8Panel;
    public InputField InputFieldWP8;

	/// <summary>
	/// Set by InputClick and read by StopInput. It stays null until a field has been clicked.
	/// </summary>
	private InputField ClickInputField;
	private List<Team> teamsList;
	private int teamSelectedIndex;   
	private String oldtext = string.Empty;
	
	void Update()
	{
		if (Input.GetKeyUp (KeyCode.Space)
		    || Input.GetKeyUp (KeyCode.Escape)) {
			BackBtnPressed();
		}
	}
	
	void Start()
	{		
		titleText.text = TextManager.Get ("Edit players names");
		defaultText.text = TextManager.Get ("Restore defaults");
		popupText.text = TextManager.Get ("Default player names for this team will be set. Are you sure?");
		noText.text = TextManager.Get ("No");
		yesText.text = TextManager.Get ("Yes");
		editPlayerText.text = TextManager.Get ("EDITPLAYER");

        // Initialize team list
        var teamsLoader = new TeamsDataXMLLoader();
        teamsLoader.LoadTeamsDataFromXML();
        PlayerNamesLoader.Load(teamsLoader.teamsList);
        teamsList = new List<Team>(teamsLoader.teamsList);

        // Select the first country
		for(int i = 0; i < teamsList.Count; ++i)
        {
            if(teamsList[i].state == GameControl.namesEditor_firstCountry) {
                teamSelectedIndex = i;
                break;
            }
        }

        // Load the names of the current team
        ReloadData();
	}
	
	public void SelectNextTeamBtnPressed()
	{
		// Save changes in PlayerNamesLoader
		this.SaveChanges();
		
		// Wraps around: with 10 teams, index 9 goes to 0.
		teamSelectedIndex += 1;
		if (teamSelectedIndex >= teamsList.Count)
			teamSelectedIndex = 0;
		this.ReloadData();
	}
	
	public void SelectPrevTeamBtnPressed()
	{
		// Save changes in PlayerNamesLoader
		this.SaveChanges();
		
		teamSelectedIndex -= 1;
		if (teamSelectedIndex < 0)
			teamSelectedIndex = teamsList.Count - 1;
		this.ReloadData();
	}
	
	void ReloadData()
	{	
		// A null result leaves the fields, label and flag still showing the previous team.
		var currentNames = PlayerNamesLoader.NamesForCountry(teamsList[teamSelectedIndex].state);
        if (currentNames == null) return;

        // Change text fields in match with the names
        int size = inputFields.Count();
		// currentNames must have at least as many entries as there are input fields.
		for(int i = 0; i < size; ++i)
		{
			inputFields[i].enabled = false;
			inputFields[i].text = currentNames[i];
			inputFields[i].enabled = true;
			
			// Add StopInput listener
			InputField.SubmitEvent se = new InputField.SubmitEvent();
			se.AddListener(StopInput);
			inputFields[i].onEndEdit = se;
		}
        // Set country text
		countryText.text = teamsList [teamSelectedIndex].StateToDisplay ();
		//Set flag
        flag.sprite = Resources.Load<Sprite>("Flags/"+teamsList[teamSelectedIndex].state);
    }
	
	public void InputClick(BaseEventData data)
	{
		ClickInputField = data.selectedObject.GetComponent<InputField>();
		oldtext = ClickInputField.text;
	}
    
	private void SubmitName(string arg0)
	{
        		
    }
	
	public void BackBtnPressed()
	{
		// Save changes in PlayerNamesLoader
		this.SaveChanges();
		
		SceneManager.LoadScene(GameControl.sceneBeforeNamesEditor);
	}
	
	void SaveChanges()
	{
		// Fixed at 12, so at least 12 input fields must be assigned. The names are written under
		// the currently selected team, which is why callers run this before they change the index.
		int size = 12;
		string[] names = new string[size];
		for(int i = 0; i < size; ++i)
		{
			names[i] = inputFields[i].text;
		}
        
		PlayerNamesLoader.Save(teamsList[teamSelectedIndex].state, names);
	}
	
	public void DefaultBtnPressed()
	{
		popup.SetActive(true);
	}	
	
	public void PopupYesBtnPressed()
	{
		// Restores the defaults and shows them at once. The next SaveChanges writes them back
		// along with any later edits.
		PlayerNamesLoader.SetToDefault(teamsList[teamSelectedIndex].state);
		ReloadData();
		PopupNoBtnPressed();
	}
	
	public void PopupNoBtnPressed()
	{
		popup.SetActive(false);
	}

    /// <summary>
    /// On end of edit, an emptied field gets back the text held at click time. Otherwise the field
    /// keeps the edited text. Requires InputClick to have set ClickInputField first.
    /// </summary>
    void StopInput(String _input)
    {
    	if(_input.Length == 0)
    	{
    		ClickInputField.text = oldtext;
    	}  	
    	else
    	{
       		ClickInputField.text = _input;
    	}
    }
}
