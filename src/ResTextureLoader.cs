using UnityEngine;

/// <summary>
/// SKELETON: signatures only, filled by the tutorial work.
/// </summary>
public static class ResTextureLoader
{
	public static Texture2D LoadTexture(string path) { throw new System.NotImplementedException(); }
	public static Texture2D LoadTextureFromResources(string path) { throw new System.NotImplementedException(); }
}
