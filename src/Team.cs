using System;
using System.Collections.Generic;

/// <summary>
/// A national team as read from Resources/TeamsData, with its player names from player_names.
/// Members are public get/set properties because the team is serialised inside MatchData.
/// </summary>
public class Team : IComparable<Team>
{
	public byte id { get; set; }
	public string state { get; set; }
	public string stateEN { get; set; }

	// Skill levels from 1 to 5.
	public int defenceLvl { get; set; }
	public int attackLvl { get; set; }
	public int blockLvl { get; set; }
	public int serveLvl { get; set; }

	// Kit colours as "RRGGBB" without '#'.
	public string shirt { get; set; }
	public string pants { get; set; }
	public string arms { get; set; }

	// Keyed by position code: AL, AS, AP, OL, OS, OP and R1 to R6.
	public Dictionary<string, string> names { get; set; }

	public Team()
	{
		names = new Dictionary<string, string>();
	}

	public string StateToDisplay()
	{
		return (TextManager.UsingPolish()) ? state : stateEN;
	}

	public float ServeLogicLevel()
	{
		return LogicLevel(serveLvl);
	}

	public float DefenseLogicLevel()
	{
		return LogicLevel(defenceLvl);
	}

	public float AttackLogicLevel()
	{
		return LogicLevel(attackLvl);
	}

	public float BlockLogicLevel()
	{
		return LogicLevel(blockLvl);
	}

	// Maps a level from 1 to 5 onto 0 to 1, so the average level 3 gives 0.5.
	static float LogicLevel(int lvl)
	{
		float value = (lvl - 1) / 4f;
		if (value < 0f)
			return 0f;
		if (value > 1f)
			return 1f;
		return value;
	}

	// Teams sort by id.
	public int CompareTo(Team other)
	{
		if (other == null)
			return 1;
		return id.CompareTo(other.id);
	}
}
