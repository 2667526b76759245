/// <summary>
/// Which group stage has just ended on the promotion screen.
/// </summary>
public enum PromotionType
{
	ToSecondStage,
	ToThirdStage
}
