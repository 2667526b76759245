/*
 * Loads one language's strings from an XML resource into a tag-to-text dictionary and serves them
 * through static lookups. A single persistent instance is kept. The language comes from the saved
 * selection, which defaults from the system language, and is forced to Polish when
 * PELLATRAManager.BUILD_FOR_PLUS is set. ChangeLanguage flips between PL and EN, saves the choice,
 * and reloads.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;


public class TextManager : MonoBehaviour {

    static TextManager instance = null;
    Dictionary<string, string> data;
    public static string language;
    string PL = "PL";
    string EN = "EN";

    void Awake()
    {
        // This uses Unity's object truth test, so an instance that has been destroyed counts as
        // absent.
        if (instance)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(this);

        // 0 means Polish and 1 means English. A Polish system with no saved choice gets 0, which
        // selects PL.
        int defLanguage = 1;
        if (Application.systemLanguage == SystemLanguage.Polish)
            defLanguage = 0;

        if (PlayerPrefs.GetInt("SelectedLanguage", defLanguage) == 0 || PELLATRAManager.BUILD_FOR_PLUS)
            language = PL;
        else
            language = EN;

        LoadXML();
    }

    //XML-given language
    void LoadXML() {
        TextAsset txt = (TextAsset)Resources.Load("LocalizedStrings/" + language);
        XmlDocument xmldoc = new XmlDocument();
        xmldoc.XmlResolver = null;

        try {
            xmldoc.LoadXml(txt.text);
        } catch (System.Exception ex) {
            Debugger.Log("Text XML loading failed: " + ex.Message);
        }

        XmlNodeList nodeList = xmldoc.GetElementsByTagName("item");
        // The dictionary is replaced on each load. If parsing failed it stays empty, and every Get
        // then logs and returns empty.
        data = new Dictionary<string, string>(); 

        foreach (XmlNode node in nodeList) {

            XmlNodeList subNodeList = node.ChildNodes;
            
            string tag = null;
            string text = null;
            
            foreach (XmlNode subNode in subNodeList) {
                if (subNode.Name == "tag") {
                    tag = subNode.InnerText;
                } else if (subNode.Name == "text") {
                    text = subNode.InnerText;
                }
            }
            
            // A duplicate tag throws ArgumentException, and an item with no tag throws on the null
            // key. An item with no text stores null.
            data.Add(tag, text);
        }
    }

    /// <summary>
    /// This compares against the instance's PL field, so it needs an instance to exist.
    /// </summary>
    public static bool UsingPolish()
    {
        return (language == instance.PL) ? true : false;
    }

    public static string Get(string tag) {
        if (!instance.data.ContainsKey(tag)) {
            Debug.LogError("No key named '" + tag + "'!");
            return string.Empty;
        }

        return instance.data[tag];
    }

    public static bool HasKey(string tag)
    {
        return instance.data.ContainsKey(tag);
    }

    public static void ChangeLanguage() {
        // This keeps Polish fixed for that build, and leaves the saved choice untouched.
        if (PELLATRAManager.BUILD_FOR_PLUS)
            return;
            
        // Toggles from the language in use.
        if (UsingPolish()) {
            PlayerPrefs.SetInt("SelectedLanguage", 1);
            language = instance.EN;
        } else {
            PlayerPrefs.SetInt("SelectedLanguage", 0);
            language = instance.PL;
        }

        instance.LoadXML();
    }
}
