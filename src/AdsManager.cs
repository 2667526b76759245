using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows ads through the ad service. When an ad ends, or cannot be shown, the scene named in
/// SceneToLoad (if any) is loaded.
/// </summary>
public static class AdsManager
{
	public static string SceneToLoad;
	/// <summary>
	/// True while an ad is on screen.
	/// </summary>
	public static bool IsRendering;

	public static bool IsAvailable(string zone)
	{
		return Advertisement.IsReady(zone);
	}

	/// <summary>
	/// The zone decides the kind of ad; the first argument changes nothing here. Returns what
	/// happened, which callers ignore.
	/// </summary>
	public static string ShowAd(bool interstitial, string zone)
	{
		if (!Advertisement.IsReady(zone))
		{
			AdEnded(ShowResult.Failed);
			return "not ready";
		}
		IsRendering = true;
		ShowOptions options = new ShowOptions();
		options.resultCallback = AdEnded;
		Advertisement.Show(zone, options);
		return "shown";
	}

	/// <summary>
	/// A rewarded ad that was skipped or failed earns no drink, so the flag the summary screen
	/// grants it by is cleared before the scene loads.
	/// </summary>
	static void AdEnded(ShowResult result)
	{
		IsRendering = false;
		if (result != ShowResult.Finished)
			MatchSummaryStatic.usedDrink = false;
		if (!string.IsNullOrEmpty(SceneToLoad))
		{
			string scene = SceneToLoad;
			SceneToLoad = null;
			SceneManager.LoadScene(scene);
		}
	}
}
