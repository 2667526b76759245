/*
 * Builds the team list from the TeamsData text asset. Each "team" element becomes a Team whose
 * fields are filled from matching child elements. MakeRandom then gives the teams new random ids
 * from 1 to 24 and sorts them. It keeps GameControl.playerTeamId pointing at the same team under
 * its new id.
 */
using System;
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using Polenter.Serialization;
using System.Linq;

public class TeamsDataXMLLoader
{
    public List<Team> teamsList;
    
    public void LoadTeamsDataFromXML() {
        TextAsset txt = (TextAsset)Resources.Load("TeamsData");

        XmlDocument xmldoc = new XmlDocument();
        // With no resolver, external entities and DTDs referenced by the XML are not fetched.
        xmldoc.XmlResolver = null;
        try {
            // A missing asset or malformed XML is only logged. Parsing then goes on with whatever
            // the document holds.
            xmldoc.LoadXml(txt.text);
        } catch (Exception ex) {
            Debugger.Log("XML loading failed(TeamsData.xml): " + ex.Message);
        }

        XmlNodeList nodeList = xmldoc.GetElementsByTagName("team");
        teamsList = new List<Team>();

        foreach (XmlNode nd in nodeList) {
            XmlNodeList childNodes = nd.ChildNodes;

            Team tm = new Team();
            
            // Unknown child elements are ignored, and missing ones leave the Team defaults.
            // Non-numeric values throw FormatException, which is not caught, and an id above 255
            // throws OverflowException.
            foreach (XmlNode childNd in childNodes) {
                if (childNd.Name == "state")            //team state
                    tm.state = childNd.InnerText;
                else if (childNd.Name == "id")          //team id
                    tm.id = Byte.Parse(childNd.InnerText);    
                else if (childNd.Name == "defence")     //defence lvl
                    tm.defenceLvl = int.Parse(childNd.InnerText);
                else if (childNd.Name == "attack")      //attack lvl
                    tm.attackLvl = int.Parse(childNd.InnerText);
                else if (childNd.Name == "block")       //block lvl
                    tm.blockLvl = int.Parse(childNd.InnerText);
                else if (childNd.Name == "serve")       //serve lvl
                    tm.serveLvl = int.Parse(childNd.InnerText);
                else if (childNd.Name == "koszulka")    //koszulka
                    tm.shirt = childNd.InnerText;
                else if (childNd.Name == "spodenki")    //spodenki
                    tm.pants = childNd.InnerText;
                else if (childNd.Name == "ramie")       //ramie
                    tm.arms = childNd.InnerText;
                else if (childNd.Name == "stateEN")
                    tm.stateEN = childNd.InnerText;
            }
            
            teamsList.Add(tm);
        }
    }

    public void MakeRandom()
    {       
        List<byte> randList = new List<byte>();
        // There are 24 ids available, so the list may hold at most 24 teams.
        for (int i = 1; i < 25; i++)
            randList.Add((byte)i);

        //shuffle
        List<Team> tmp = new List<Team>(teamsList);

        bool playerMoved = false;
        for (int i = 0; i < tmp.Count; i++) {
            int ind = UnityEngine.Random.Range(0, randList.Count);
            
            //make sure that the first team
            //is the one that player played
            //if some other team was nr 1
            if (tmp[i].id == GameControl.playerTeamId && !playerMoved) {
                playerMoved = true;
                GameControl.playerTeamId = randList[ind];
            }
            
            tmp[i].id = randList[ind];
            randList.RemoveAt(ind);            
        }
        tmp.Sort();

        teamsList = tmp;
    }
}
