using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Moves saved files once from the old fixed data directory into persistentDataPath. Then it
/// enables or dims the continue button depending on whether a tournament state is found.
/// </summary>
public class SavedDataFixer : MonoBehaviour
{
    const string oldDir = "/data/data/com.valbevo.volleyballchampionship2014/files";

    void Start()
    {
        // Runs only when the data path has changed and the "filesCopied" flag is not yet set.
        if (Application.persistentDataPath != oldDir &&
            PlayerPrefs.GetString("filesCopied") != "done") {

            // With no old directory there is nothing to move.
            String[] files = System.IO.Directory.Exists(oldDir)
                ? System.IO.Directory.GetFiles(oldDir, "*.*", System.IO.SearchOption.TopDirectoryOnly)
                : new String[0];
            foreach (string file in files)
            {
                Debug.Log(file);
                // A file already present in the new directory is kept, and the old one stays where
                // it is. If Move throws otherwise, Start ends before the flag is written, so the
                // move is tried again next launch.
                string target = file.Replace(oldDir, Application.persistentDataPath);
                if (!System.IO.File.Exists(target))
                    System.IO.File.Move(file, target);
            }

            //try load tournament state to check if everything went well
            if (!GameControl.IsTournamentStateSaved()) //error
            {
                // A half-transparent color and a disabled collider show the continue button as
                // unavailable.
                GameObject continueBtn = GameObject.Find("ContinueBtn");
                continueBtn.GetComponent<BoxCollider2D>().enabled = false;
                Material mat = continueBtn.GetComponent<Renderer>().material;
                continueBtn.GetComponent<Renderer>().material.color = new Color(mat.color.r, mat.color.g, mat.color.b, 0.5f);
                Transform[] trans = continueBtn.GetComponentsInChildren<Transform>();
                foreach (Transform tr in trans)
                {
                    if (tr.gameObject.name == "ContinueBtnPressed")
                        tr.gameObject.SetActive(false);
                }
            }
            else //all ok
            {
                GameObject continueBtn = GameObject.Find("ContinueBtn");
                continueBtn.GetComponent<BoxCollider2D>().enabled = true;
                Material mat = continueBtn.GetComponent<Renderer>().material;
                continueBtn.GetComponent<Renderer>().material.color = new Color(mat.color.r, mat.color.g, mat.color.b, 1.0f);
                Transform[] trans = continueBtn.GetComponentsInChildren<Transform>();
                foreach (Transform tr in trans)
                {
                    if (tr.gameObject.name == "ContinueBtnPressed")
                        tr.gameObject.SetActive(true);
                }
            }
            // Written only after the loop, so a move that threw is retried.
            PlayerPrefs.SetString("filesCopied", "done");                
        }
    }
}
