using UnityEngine;

/// <summary>
/// Log calls routed through one place.
/// </summary>
public static class Debugger
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}

	public static void LogWarning(string message)
	{
		Debug.LogWarning(message);
	}
}
