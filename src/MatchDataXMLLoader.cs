/*
 * Builds matchList from the MatchesData resource: each match element becomes a Match with a date
 * and two teams looked up by id in the given list. If the resource is missing or fails to parse,
 * the error is logged and matchList ends empty.
 */
using UnityEngine;
using System.Xml;
using System;
using System.Collections.Generic;
using System.Globalization;


public class MatchDataXMLLoader
{
	public List<Match> matchList;

	public MatchDataXMLLoader()
	{
	}

	public void LoadMatchDataFromXML(List<Team> teamList)
	{
		TextAsset textAsset = (TextAsset)Resources.Load("MatchesData");
		XmlDocument xmlDoc = new XmlDocument();
		try
		{
			xmlDoc.LoadXml(textAsset.text);
		}
		catch(Exception ex)
		{
			Debugger.Log("XML loading failed(MatchesData.xml): " + ex.Message);
		}
		XmlNodeList matchNodes = xmlDoc.GetElementsByTagName("match");
		matchList = new List<Match>();
		foreach(XmlNode node in matchNodes)
		{
			XmlNodeList childNodes = node.ChildNodes;
			Match newMatch = new Match();

			foreach(XmlNode child in childNodes)
			{
				if(child.Name=="date")
				{
					newMatch.matchDate = DateTime.ParseExact(child.InnerText, "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
				}
				else if(child.Name=="teamA")
				{

					// byte.Parse accepts only 0 to 255 and throws otherwise; an id with no team in
					// teamList leaves that side null.
					int teamId = byte.Parse(child.InnerText);
					newMatch.teamA = teamList.Find(x => x.id == teamId);
				}
				else if(child.Name=="teamB")
				{
					int teamId = byte.Parse(child.InnerText);
					newMatch.teamB = teamList.Find(x => x.id == teamId);
				}
			}

			matchList.Add (newMatch);
		}
	}
}
