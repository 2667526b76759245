// Stand-in for the TagFrenzy multi-tag package (not the package itself): tags live in a static table
// keyed by object (filled by the scene builders through MultiTag.AddTag; copies made by Instantiate
// carry no tags), and the lookup returns the active objects carrying a tag.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TagFrenzy
{
	public enum Tags { Crosshairs, Pauseable }
	public enum TagMatch { Or, And }

	public static class MultiTag
	{
		static readonly Dictionary<GameObject, HashSet<Tags>> table = new Dictionary<GameObject, HashSet<Tags>>();

		/// <summary>Gives the object a tag (for scene builders).</summary>
		public static void AddTag(GameObject go, Tags tag)
		{
			DropDestroyed();
			HashSet<Tags> tags;
			if (!table.TryGetValue(go, out tags)) table[go] = tags = new HashSet<Tags>();
			tags.Add(tag);
		}

		/// <summary>The active objects carrying the tag, in the order they were made (with one tag, Or and And match alike).</summary>
		public static List<GameObject> FindGameObjectsWithTags(Tags tag, TagMatch match)
		{
			DropDestroyed();
			HashSet<Tags> tags;
			return EngineHost.ActiveObjects().Where(go => table.TryGetValue(go, out tags) && tags.Contains(tag)).ToList();
		}

		static void DropDestroyed()
		{
			foreach (GameObject go in table.Keys.Where(k => !k).ToList()) table.Remove(go);
		}
	}
}
