using UnityEngine;

/// <summary>
/// Loads the tutorial boards, given as "Tutorials/planszaNN.png", from Resources, which takes paths
/// without an extension.
/// </summary>
public static class ResTextureLoader
{
	public static Texture2D LoadTexture(string path)
	{
		return LoadTextureFromResources(path);
	}

	public static Texture2D LoadTextureFromResources(string path)
	{
		int dot = path.LastIndexOf('.');
		if (dot > path.LastIndexOf('/'))
			path = path.Substring(0, dot);
		return Resources.Load<Texture2D>(path);
	}
}
