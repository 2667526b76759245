/*
 * Keeps an editable copy of the bundled player_names resource in persistentDataPath and reads and
 * rewrites it. Each line is a country followed by twelve code and name pairs, 25
 * semicolon-separated fields, with codes AL, AS, AP, OL, OS, OP and R1 to R6 as Save writes them.
 * Every public method first calls CopyTXTifNeeded, which creates the file from the resource or
 * extends short lines.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class PlayerNamesLoader 
{
	public PlayerNamesLoader() {}

	public static void Load(List<Team>teams)
	{
		CopyTXTifNeeded();

		string[] txtLines = File.ReadAllLines(Application.persistentDataPath + "/player_names.txt");
		
		foreach(string line in txtLines)
		{

			string[] split = line.Trim().Split(new char[]{';'});
			// Lines with a single field, such as blank lines, are skipped; a line with 2 to 24
			// fields stops the whole load and leaves later teams unchanged.
			if(split.Length <=1)
				continue;

			if(split.Length<25)
			{
				Debug.LogError("Wrong line: " + line + " (" + split.Length + ")");
				return;
			}

			Team teamToUpdate = null;

			for(int i=0;i<teams.Count;i++)
			{
				if(teams[i].state == split[0])
				{
					teamToUpdate = teams[i];
					break;
				}
			}

			if(teamToUpdate==null)
			{
				Debug.Log("No team found: " + split[0]);
				continue;
			}

			// Odd fields are codes and the next fields are names, so for X;AL;N1;AS;N2 the team's
			// names["AL"] is N1 and names["AS"] is N2.
			for(int i=1;i<24;i+=2)
			{
				teamToUpdate.names[split[i]] = split[i+1];
			}
		}
	}

	/// <summary>
	/// Returns the country's twelve names in file order, ignoring the codes; an unknown country
	/// gives twelve nulls, and a 2-to-24-field line reached first gives null.
	/// </summary>
	public static string[] NamesForCountry(string countryName)
	{
		CopyTXTifNeeded();
		
		string[] names = new string[12];
		string[] txtLines = File.ReadAllLines(Application.persistentDataPath + "/player_names.txt");
		
		foreach(string line in txtLines)
		{
			string[] split = line.Trim().Split(new char[]{';'});
			if(split.Length <=1)
				continue;
			
			if(split.Length<25)
			{
				Debug.LogError("Wrong line: " + line + " (" + split.Length + ")");
				return null;
			}

			if(countryName != split[0])
				continue;
			
			int index = 0;
			for(int i=1;i<24;i+=2)
			{
				names[index] = split[i+1];
				index++;
			}
			break;
		}
		return names;
	}

	/// <summary>
	/// Rewrites the country's line from names[0] to names[11] in the fixed code order; an unknown
	/// country leaves the file untouched.
	/// </summary>
	public static void Save(string countryToUpdate, string[] names)
	{
		CopyTXTifNeeded();
		
		string[] txtLines = File.ReadAllLines(Application.persistentDataPath + "/player_names.txt");

		int lineWithCountry = -1;
		for(int i=0;i<txtLines.Length;i++)
		{
			string[] split = txtLines[i].Trim().Split(new char[]{';'});
			if(split[0] == countryToUpdate)
			{
				lineWithCountry = i;
				break;
			}
		}

		if(lineWithCountry<0)
			return;

		string newLine = countryToUpdate + ";AL;" + names[0]  + ";AS;" + names[1] + ";AP;" + names[2] + ";OL;" + names[3] + ";OS;" + names[4] + ";OP;" + names[5] + ";R1;" + names[6] + ";R2;" + names[7] + ";R3;" + names[8] + ";R4;" + names[9] + ";R5;" + names[10] + ";R6;" + names[11];
		txtLines[lineWithCountry] = newLine;
		
		File.WriteAllLines((Application.persistentDataPath + "/player_names.txt"), txtLines);
	}

	public static void SetToDefault(string countryToUpdate)
	{
		CopyTXTifNeeded();
		
		string[] txtLines = File.ReadAllLines(Application.persistentDataPath + "/player_names.txt");
		
		int lineWithCountry = -1;
		for(int i=0;i<txtLines.Length;i++)
		{
			string[] split = txtLines[i].Trim().Split(new char[]{';'});
			if(split[0] == countryToUpdate)
			{
				lineWithCountry = i;
				break;
			}
		}
		
		if(lineWithCountry<0)
			return;
		
		// The replacement comes from the bundled resource, and nothing is written if the saved
		// file or the resource lacks the country.
		string defaultLine = GetDefaultLineForCountry(countryToUpdate);
		if(defaultLine == null)
			return;
		
		txtLines[lineWithCountry] = defaultLine;
		
		File.WriteAllLines((Application.persistentDataPath + "/player_names.txt"), txtLines);
	}

	private static string GetDefaultLineForCountry(string country)
	{
		TextAsset textAsset = (TextAsset)Resources.Load("player_names");
		string[] txtLines = textAsset.text.Split(new char[]{'\n'});
		string lineToReturn = null;

		foreach(string line in txtLines)
		{
			string[] split = line.Trim().Split(new char[]{';'});
			if(split[0] == country)
			{
				lineToReturn = line;
				break;
			}
		}

		return lineToReturn;
	}

	//check dla najwczesniejszych wersji config file
	private static bool CheckTXT()
	{
		if(File.Exists(Application.persistentDataPath + "/player_names.txt"))
		{
			string[] txtLines = File.ReadAllLines(Application.persistentDataPath + "/player_names.txt");
			TextAsset textAsset = (TextAsset)Resources.Load("player_names");
			// The resource goes through a temporary file so ReadAllLines splits both texts by the
			// same line-ending rules.
			File.WriteAllText((Application.persistentDataPath + "/player_names_copy.txt"), textAsset.text);
			string[] txtLinesDef = File.ReadAllLines(Application.persistentDataPath + "/player_names_copy.txt");
			File.Delete(Application.persistentDataPath + "/player_names_copy.txt");

			for(int i=0; i<txtLines.Length; i++)
			{
				string[] split = txtLines[i].Trim().Split(new char[]{';'});
				// The first line with 25 fields ends the method without writing.
				if(split.Length == 25)//czyli sprawwdz czy juz sie zupdatao czy nie
					return true;

				string[] splitDef = txtLinesDef[i].Trim().Split(new char[]{';'});
				// A 13-field line gets default fields 13 to 24 appended as six code and name
				// pairs, reaching 25.
				if(split.Length <= 13)
					for(int j=split.Length; j<25; j+=2)
						txtLines[i] = txtLines[i] + ";" + splitDef[j] + ";" + splitDef[j+1];
			}

			File.WriteAllLines((Application.persistentDataPath + "/player_names.txt"), txtLines);
			return true;
		}
		return false;
	}

	private static void CopyTXTifNeeded()
	{
		// CheckTXT returns true exactly when the file exists, so the resource is copied only when
		// no saved file is present.
		bool check = CheckTXT();
		if(!File.Exists(Application.persistentDataPath + "/player_names.txt") && !check)
		{
			TextAsset textAsset = (TextAsset)Resources.Load("player_names");
			File.WriteAllText((Application.persistentDataPath + "/player_names.txt"), textAsset.text);
		}
	}
}
