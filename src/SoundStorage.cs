/*
 * Serializable key and clip pair, with one static key-to-clip dictionary shared by all instances.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SoundStorage {
	public static Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();
	
	public string key;
	public AudioClip sound;
}
