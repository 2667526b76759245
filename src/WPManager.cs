/*
 * Keeps one persistent WPManager across scenes. UpdateTile and AddTile take a match string and
 * have empty bodies.
 */
using UnityEngine;

public class WPManager : MonoBehaviour {

	static WPManager instance;

	void Awake() {
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		
		DontDestroyOnLoad(gameObject);
	}

	public static void UpdateTile(string nextMatch) {

	}

	public static void AddTile(string nextMatch) {

	}
}
