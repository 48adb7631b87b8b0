/*
 * Plays keyed sound clips and one background track, with volume, sound and music settings kept in
 * PlayerPrefs. Clips are mapped from the parallel sounds and keys arrays into a static Hashtable.
 * Awake adds two AudioSources for effects, and PlayBGM adds a third on demand. Each setting change
 * calls CheckBGM, so the music volume follows the stored values.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 声音管理器
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public const string FileName = "SoundList";
    public const string Filter = "wav|mp3|ogg";

    public AudioClip[] sounds;
    public string[] keys;

    private static Hashtable Sounds = new Hashtable();
    private static AudioSource AS = null;
    private static AudioSource hitAS = null;

    private static AudioSource BGMAS = null;

    private void Awake()
    {
        Instance = this;
        AS = gameObject.AddComponent<AudioSource>();
        hitAS = gameObject.AddComponent<AudioSource>();
        Init();
    }

    public void Init()
    {
        for (int i = 0; i < sounds.Length; i++)
        {
            Sounds[keys[i]] = sounds[i];
        }
    }

    public static AudioClip[] GetAll()
    {
        AudioClip[] objs = new AudioClip[Sounds.Count];

        int i = 0;
        foreach (AudioClip t in Sounds.Values)
        {
            objs[i++] = t;
        }

        return objs;
    }

    public static AudioClip Load(string key)
    {
        return (AudioClip)Sounds[key];
    }

    public static void Play(string key, float pitch = 1)
    {
        // Nothing plays when sound is off or the volume step is 0. Volume is the 0 to 10 step
        // divided by 10, e.g. 7 gives 0.7.
        if (SoundState && SoundValue > 0)
        {
            // The empty-key clip goes to its own source through Play, so a new call restarts it
            // instead of stacking; other keys stack on AS through PlayOneShot.
            if(key==string.Empty)
            {
                hitAS.volume = ((float)SoundValue / 10);
                hitAS.pitch = pitch;
                hitAS.clip = Load(key);
                hitAS.Play();
            }
            else 
            {
                AS.volume = ((float)SoundValue / 10);
                AS.pitch = pitch;
                AS.PlayOneShot(Load(key));
            }
        }
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    public static void PlayBGM()
    {
        // Only the first call creates the music source. Later calls leave it playing until
        // CloseBGM destroys it and clears the reference.
        if(BGMAS==null)
        {
            BGMAS = Instance.gameObject.AddComponent<AudioSource>();
            BGMAS.clip = Load(string.Empty);
            BGMAS.loop = true;
            BGMAS.Play();
            CheckBGM();
        }
        
    }
    /// <summary>
    /// 关闭背景音乐
    /// </summary>
    public static void CloseBGM()
    {
        DestroyImmediate(BGMAS);
        BGMAS = null;
    }
   
    /// <summary>
    /// 检查BGM
    /// </summary>
    public static void CheckBGM()
    {
        if (BGMAS!=null)
        {
            if (SoundState && MusicState && SoundValue > 0)
            {
                // Music plays at 80 percent of the effect volume, e.g. step 7 gives 0.56.
                BGMAS.volume = ((float)SoundValue / 10) * 0.8f;
            }
            else
            {
                BGMAS.volume = 0;
            }
        }
    }

    /// <summary>
    /// 声音大小
    /// </summary>
    public static int SoundValue
    {
        get { return PlayerPrefs.GetInt("SoundValue", 10); }
        set
        {
            // The value is stored clamped, so 15 is saved as 10 and -3 as 0.
            PlayerPrefs.SetInt("SoundValue", Mathf.Clamp(value, 0, 10));
            CheckBGM();
        }
    }

    //声音状态
    public static bool SoundState
    {
        get
        {
            if (PlayerPrefs.GetInt("SoundState", 1) > 0)
                return true;
            else
                return false;
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt("SoundState", 1);
                // This sets the global listener volume, which also mutes or unmutes sources
                // outside this class. AudioManager.Switch writes the same value, and the later
                // write wins.
                AudioListener.volume = 1;
            }
            else
            {
                PlayerPrefs.SetInt("SoundState", 0);
                AudioListener.volume = 0;
            }
            CheckBGM();
        }
    }
    public static bool MusicState
    {
        get
        {
            if (PlayerPrefs.GetInt("MusicState", 1) > 0)
                return true;
            else
                return false;
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt("MusicState", 1);
            }
            else
            {
                PlayerPrefs.SetInt("MusicState", 0);
            }
            CheckBGM();
        }
    }
}
