/*
 * Keeps one music object alive across scenes and fades its menu and match sources with Go tweens.
 * The static PlayMenu, PlayMatch and Stop fade one source and set the other's target, and all of
 * them go through the static instance, so an Awake must have run first. The disabled flag, read
 * from PlayerPrefs, makes later fades return early without touching what is playing.
 */
using UnityEngine;

public class BackgroundMusic : MonoBehaviour 
{
	public AudioSource audioSrc, matchBackground;
	public bool disabled;

	private static BackgroundMusic instance;
	
	void Awake()
	{
		if(instance!=null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;

		if (PlayerPrefs.GetInt("SoundDisabled") == 1) {

			disabled = true;
		}
		
		DontDestroyOnLoad(gameObject);
	}

	public static void SetDisabled(bool dis)
	{
		instance.disabled = dis;
	}

	public void MenuBackgroundVolumeTo(float duration, float endValue)
	{
		if (disabled) {
			return;
		}

		if(endValue>0 && !audioSrc.isPlaying)
			audioSrc.Play();
		
		// Killing earlier tweens on the source first means only this fade drives its volume.
		Go.killAllTweensWithTarget(audioSrc);
		Go.to(audioSrc, duration, new GoTweenConfig().volume(endValue, false).onComplete(tween =>{
			if(endValue<=0)
				audioSrc.Pause();
		}));
	}
	
	public void MatchBackgroundVolumeTo(float duration, float endValue)
	{
		if (disabled) {
			return;
		}

		if(endValue>0 && !matchBackground.isPlaying)
			matchBackground.Play();
		
		Go.killAllTweensWithTarget(matchBackground);
		Go.to(matchBackground, duration, new GoTweenConfig().volume(endValue, false).onComplete(tween =>{
			if(endValue<=0)
				matchBackground.Pause();
		}));
	}
	
	public static void Stop()
	{
		instance.MenuBackgroundVolumeTo(2f, 0f);
		instance.MatchBackgroundVolumeTo(2f, 0f);
	}
	
	public static void PlayMenu()
	{
		instance.MenuBackgroundVolumeTo(1f, 0.5f);
		instance.MatchBackgroundVolumeTo(1f, 0f);
	}

	public static void PlayMatch()
	{
		instance.MenuBackgroundVolumeTo(1f, 0f);
		instance.MatchBackgroundVolumeTo(1f, 0.99f);
	}
}
