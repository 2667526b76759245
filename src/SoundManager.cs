/*
 * Plays named clips through a pool of AudioSources that survives scene loads, with one manager
 * kept per game. Awake copies each SoundStorage entry into the shared static SoundStorage.sounds
 * table, which the play methods look clips up in. Init builds the pool lazily, either from Start
 * or from the first play. PlaySound runs a coroutine that returns the source to the pool once the
 * clip ends. PlaySoundDontFree leaves the source with the caller, who returns it through
 * FreeSound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour{
    /// <summary>
    /// Of the static entry points, only PlaySound(key) and SetVolume check that this is set.
    /// </summary>
    private static SoundManager instance;

    public AudioSource audioSourcePrefab;
    public AudioSource lastAudioSource;
    public float volume;
    public bool disabled;
    PoolWithPrefab<AudioSource> audioSources;

    public SoundStorage[] soundStorages;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        
        DontDestroyOnLoad(gameObject);
        // Volume always starts at 1. Only the saved "SoundDisabled" value of 1 can start the
        // manager muted.
        volume = 1;

        if (PlayerPrefs.GetInt("SoundDisabled") == 1)
        {
            disabled = true;
        }

        if (Application.isPlaying) //only for unit tests
        {
            for (int i = 0; i < soundStorages.Length; i++)
            {
                // When two storages share a key, the first one listed keeps it.
                if (!SoundStorage.sounds.ContainsKey(soundStorages[i].key))
                    SoundStorage.sounds.Add(soundStorages[i].key, soundStorages[i].sound);
            }
        }
    }

    void Start()
    {
        Init();
    }

    public void Init()
    {
        // Init runs at most once, so it can be called from both Start and the play methods.
        if (audioSources != null)
            return;

        //set pool
        audioSources = new PoolWithPrefab<AudioSource>(20, 20);
        audioSources.SetParent(transform);
        audioSources.SetPrefab(audioSourcePrefab);
        audioSources.SetDontDestroyOnLoad(true);
        audioSources.Fill();
    }

    void Update()
    {

    }


    public static void PlaySound(string key, float pitch, float delay)
    {
        instance.StartCoroutine( instance._PlaySound(key, pitch, delay) ); 
    }

    public static void PlaySound(string key, float pitch)
    {
        instance.StartCoroutine(instance._PlaySound(key, pitch, 0));
    }

    public static void PlaySound(string key)
    {
        if (instance == null)
            return;

        instance.StartCoroutine(instance._PlaySound(key, 1, 0));
    }

    public IEnumerator _PlaySound(string key, float pitch, float delay)
    {
        // Every sound requested while disabled or at zero volume is dropped silently.
        if (key == null || disabled || volume <= 0)
            yield break;

        if (!SoundStorage.sounds.ContainsKey(key)) {
            Debugger.LogWarning("Tried to play inexistent sound: " + key);
            yield break;
        }

        if (audioSources == null)
            Init();

        AudioSource src = audioSources.Obtain();
        src.clip = SoundStorage.sounds[key];
        src.pitch = pitch;

        // The ulong overload takes its delay in samples. For example, a delay of 0.5 seconds
        // becomes 22050.
        src.Play((ulong)(delay * 44100));

        lastAudioSource = src;

        // Waits for the clip's playing time at this pitch plus the delay before returning the
        // source to the pool.
        yield return new WaitForSeconds(src.clip.length / pitch + delay);
        // A 2-second clip at pitch 2 with a 0.5-second delay waits 1.5 seconds before reaching
        // this point. A pitch of 0 divides to infinity, so this point is never reached.
        audioSources.Free(src);

        if (lastAudioSource == src) //maybe it was overriden by another sound in the meantime
            lastAudioSource = null;
    }

    public static void PlaySoundDontFree(string key, float pitch, float delay)
    {
        instance._PlaySoundDontFree(key, pitch, delay);
    }

    public static void PlaySoundDontFree(string key, float pitch)
    {
        instance._PlaySoundDontFree(key, pitch, 0);
    }

    public static void PlaySoundDontFree(string key)
    {
        instance._PlaySoundDontFree(key, 1, 0);
    }

    /// <summary>
    /// The caller owns the source until it passes it to FreeSound. LastAudioSource only gives
    /// access to it until another sound starts.
    /// </summary>
    public void _PlaySoundDontFree(string key, float pitch, float delay)
    {
        if (key == null || disabled || volume <= 0)
            return;

        if (!SoundStorage.sounds.ContainsKey(key)) {
            Debugger.LogWarning("Tried to play inexistent sound: " + key);
            return;
        }

        if (audioSources == null)
            Init();

        AudioSource src = audioSources.Obtain();
        src.clip = SoundStorage.sounds[key];
        src.pitch = pitch;
        src.Play((ulong)(delay * 44100));
        lastAudioSource = src;
    }

    public static void FreeSound(AudioSource src)
    {
        instance._FreeSound(src);
    }
    
    public void _FreeSound(AudioSource src)
    {
        audioSources.Free(src);
        if (lastAudioSource == src) //maybe it was overriden by another sound
            lastAudioSource = null;
    }

    public static void SetVolume(float val)
    {
        if (instance != null)
            instance._SetVolume(val);
    }

    public void _SetVolume(float val)
    {
        volume = val;
        // Volume works only as a switch. Any value of 0 or less sets disabled, and any positive
        // value clears it, including a disabled flag that came from SetDisabled or the saved
        // preference.
        if (val <= 0)
        {
            disabled = true;
            return;
        }
        else
        {
            disabled = false;
        }
    }
    
    public static void SetDisabled(bool dis)
    {
        instance.disabled = dis;
    }

    public static bool Disabled
    {
        get
        {
            return instance.disabled;
        }
    }

    public static AudioSource LastAudioSource
    {
        get
        {
            return instance.lastAudioSource;
        }
    }
}
