using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;
using System.Linq;

public class MainMenuManager : MonoBehaviour {

    public Transform[] objectsToPosition;
    public Transform[] objectsToScale;
    public GameObject pinToStartBtn;

    // Use this for initialization
    void Start () {
#if UNITY_IOS
		UnityEngine.iOS.Device.SetNoBackupFlag(Application.persistentDataPath);
#endif
        if (PELLATRAManager.BUILD_FOR_PLUS)
        {
            GameObject.Find("Logo").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("MainMenuScene/logoPLUS");
        }
        else
        {
            GameObject.Find("Logo").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("MainMenuScene/logo");
        }

        GameObject.Find("version").GetComponent<GUIText>().text = PELLATRAManager.versionStr;

        foreach (Transform objectToPosition in objectsToPosition)
        {
            Vector3 normalPosition = objectToPosition.position;
            normalPosition.x *= ScreenInfo.WidthFactor;
            objectToPosition.position = normalPosition;
        }

        for (int i = 0; i < objectsToScale.Count(); i++)
        {
            Transform objectToScale = objectsToScale[i];
            Vector3 normalScale = objectToScale.transform.localScale;
            if (i == 0)
            {
                normalScale.x *= ScreenInfo.WidthFactorNoStretch;
                normalScale.y = normalScale.x;
            } else
            {
                normalScale.x *= ScreenInfo.WidthFactor;
            }
            objectToScale.transform.localScale = normalScale;

            Vector3 normalPosition = objectToScale.transform.position;
            normalPosition.x *= ScreenInfo.WidthFactor;
            objectToScale.transform.position = normalPosition;
        }
        BackgroundMusic.PlayMenu();
    }

    // Update is called once per frame
    void Update () {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Application.Quit();
        }

        // change names
        if(Input.GetKeyDown(KeyCode.E))
        {
            SceneManager.LoadScene("NamesEditScene");
        }

        // load tournament match
        if (Input.GetKeyDown(KeyCode.K))
        {
            // player game
            GameControl.currentGameType = GameType.Tournament;
            GameControl.LoadSavedTournamentState();
            if (MatchSerializer.IsTournamentMatchSaved())
            {
                LoadingScreen.Show(0);
                SceneManager.LoadScene("Match");
                BackgroundMusic.PlayMatch();
            }
            else if (GameControl.CurrentGroupStage() == TournamentStage.Semifinals)
            {
                SceneManager.LoadScene("SemifinalsScene");
            }
            else if (GameControl.CurrentGroupStage() == TournamentStage.Final)
            {
                SceneManager.LoadScene("FinalScene");
            }
            else
            {
                SceneManager.LoadScene("TableScene");
            }
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {

    }
}
