/// <summary>
/// float.AsPerc() as GameManager calls it, handing on to GameUtils.AsPerc.
/// </summary>
public static class FloatExtensions
{
	public static string AsPerc(this float value, bool withPercentSign = false)
	{
		return GameUtils.AsPerc(value, withPercentSign);
	}
}
