// The objects the first scene holds and keeps across scene loads (each one's script drops its own
// duplicate when the main menu loads again).
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
	public static class Persistent
	{
		static readonly string[] soundKeys = { "btnClick", "serwis", "gwizdek" };

		/// <summary>For the scenes after the first: builds them only when no earlier scene left them (a test or a start on another scene).</summary>
		public static void Ensure()
		{
			if (Object.FindObjectOfType<TextManager>() == null) Build();
		}

		/// <summary>The first scene's copies; on a reload each script destroys its duplicate.</summary>
		public static void Build()
		{
			// ScreenInfo measures the 2D screens' camera once, whichever scene comes first.
			GameObject screen = Obj("ScreenInfo");
			Camera measure = screen.AddComponent<Camera>();
			measure.orthographic = true;
			measure.orthographicSize = Screen.height / 2f;
			measure.enabled = false;
			screen.AddComponent<ScreenInfo>().camera = measure;
			Obj("TextManager").AddComponent<TextManager>();

			GameObject sound = Obj("SoundManager");
			SoundManager sm = sound.AddComponent<SoundManager>();
			GameObject prefab = Prefab("AudioSourcePrefab");
			prefab.transform.SetParent(sound.transform, false);
			sm.audioSourcePrefab = prefab.AddComponent<AudioSource>();
			sm.soundStorages = new SoundStorage[soundKeys.Length];
			for (int i = 0; i < soundKeys.Length; i++)
				sm.soundStorages[i] = new SoundStorage { key = soundKeys[i], sound = Resources.Load<AudioClip>("Sounds/" + soundKeys[i]) };

			GameObject music = Obj("BackgroundMusic");
			BackgroundMusic bm = music.AddComponent<BackgroundMusic>();
			bm.audioSrc = Obj("MenuMusic", music.transform).AddComponent<AudioSource>();
			bm.audioSrc.clip = Resources.Load<AudioClip>("Music/menu");
			bm.audioSrc.loop = true;
			bm.matchBackground = Obj("MatchMusic", music.transform).AddComponent<AudioSource>();
			bm.matchBackground.clip = Resources.Load<AudioClip>("Music/match");
			bm.matchBackground.loop = true;

			Obj("StoreAssets").AddComponent<StoreAssets>();
			Obj("SmartIAPListener").AddComponent<SmartIAPListener>();
			Obj("PELLATRAManager").AddComponent<PELLATRAManager>();
			Obj("LoadingScreen").AddComponent<LoadingScreen>();
		}
	}
}
