using System.Collections.Generic;

/// <summary>
/// The teams that went on from the group stage that has just ended, best first in each group.
/// </summary>
public class PromotionData
{
	public PromotionType promotionType;
	public List<Team> groupA, groupB, groupC, groupD;
	public List<Team> groupE, groupF;
}
