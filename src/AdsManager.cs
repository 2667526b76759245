/// <summary>
/// SKELETON: signatures only, filled by the game-state work.
/// </summary>
public static class AdsManager
{
	public static string SceneToLoad;
	public static bool IsRendering;
	public static bool IsAvailable(string zone) { throw new System.NotImplementedException(); }
	public static string ShowAd(bool interstitial, string zone) { throw new System.NotImplementedException(); }
}
