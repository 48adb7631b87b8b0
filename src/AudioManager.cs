/*
 * Plays looping music and one-off or looping sound effects through two static pools of AudioSource
 * components added to the manager's GameObject. Any idle source is reused before another one is
 * added. Clips come from the AudioCp array of the last instance whose Awake ran, so Awake must
 * have run before music or sounds are played. Three PlayerPrefs flags hold the music, sound and
 * master switches. Music and sound volumes are read from those flags at play time, while the
 * master switch drives AudioListener.volume.
 */
using System.Collections.Generic;
using UnityEngine;

//音频控制器
public class AudioManager : MonoBehaviour {
    public static AudioManager Instance;
    public AudioClip[] AudioCp;

    #region 音频控制系统
    //音乐开关
    public static bool MusicSwitch
    {
        get
        {
            // A missing key counts as on, so a fresh install starts with music enabled.
            return PlayerPrefs.GetInt("MusicSwitch",1)==1;
        }
        set
        {
            if (value)
                PlayerPrefs.SetInt("MusicSwitch", 1);
            else
                PlayerPrefs.SetInt("MusicSwitch", 0);
 
            // Music sources that are already playing take the stored 1 or 0 as their volume at
            // once; sound sources are left as they are.
            foreach (var item in List_MusicAS)
            {
                item.volume = PlayerPrefs.GetInt("MusicSwitch");
            }
        }
    }

    //音效开关
    public static bool SoundSwitch
    {
        get
        {
            return PlayerPrefs.GetInt("SoundSwitch",1)==1;
        }
        set
        {
            // Only later PlaySound calls read this flag; sources already playing keep their
            // volume.
            if (value)
                PlayerPrefs.SetInt("SoundSwitch", 1);
            else
                PlayerPrefs.SetInt("SoundSwitch", 0);
        }
    }

    /// <summary>
    /// 音效总开关
    /// </summary>
    public static bool Switch
    {
        get
        {
            return PlayerPrefs.GetInt("AudioSwitch", 1) == 1;
        }
        set
        {
            if (value)
                AudioListener.volume = 1;
            else
                AudioListener.volume = 0;
            // Stores the listener volume cast to int, which is 1 or 0 given the two branches
            // above.
            PlayerPrefs.SetInt("AudioSwitch", (int)AudioListener.volume);
        }
    }
    //音效AS列表
    private static List<AudioSource> List_SoundAS = new List<AudioSource>();
    //音乐AS列表
    private static List<AudioSource> List_MusicAS = new List<AudioSource>();
    /// <summary>
    /// 是否正在播放
    /// </summary>
    public static bool IsPlaying
    {
        get
        {
            // Only sound sources are checked, so music alone never makes this true.
            foreach (var item in List_SoundAS)
            {
                if (item.isPlaying)
                {
                    return true;
                }
            }
            return false;
        }
    }
    #endregion
    private void Awake()
    {
        Instance = this;
        // Reapplies the saved master switch to the listener on every load, then starts clip 0 as
        // music.
        if (Switch)
        {
            AudioListener.volume = 1;
        }
        else
        {
            AudioListener.volume = 0;
        }
        PlayMusic(0);
    }
    //播放音乐
    public static void PlayMusic(int id)
    {
        // The first idle source gets the new clip. If every source is busy, a new AudioSource is
        // added and kept in the pool, so the pool grows to the peak number of tracks playing at
        // once and nothing here removes them.
        foreach (var item in List_MusicAS)
        {
            if (!item.isPlaying)
            {
                item.clip = Instance.AudioCp[id];
                item.volume = MusicVolume(id);
                item.loop = true;
                item.Play();
                return;
            }
        }

        List_MusicAS.Add(Instance.gameObject.AddComponent<AudioSource>());
        List_MusicAS[List_MusicAS.Count - 1].playOnAwake = false;
        List_MusicAS[List_MusicAS.Count - 1].clip = Instance.AudioCp[id];
        List_MusicAS[List_MusicAS.Count - 1].volume = MusicVolume(id);
        List_MusicAS[List_MusicAS.Count - 1].loop = true;
        List_MusicAS[List_MusicAS.Count - 1].Play();
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="id">音效在音效列表中的id</param>
    public static void PlaySound(int id,bool loop=false)
    {
        foreach (var item in List_SoundAS)
        {
            if (!item.isPlaying)
            {
                item.clip = Instance.AudioCp[id];
                item.volume = SoundVolume(id);
                item.loop = loop;
                item.Play();
                return;
            }
        }

        List_SoundAS.Add(Instance.gameObject.AddComponent<AudioSource>());
        List_SoundAS[List_SoundAS.Count - 1].playOnAwake = false;
        List_SoundAS[List_SoundAS.Count - 1].clip = Instance.AudioCp[id];
        List_SoundAS[List_SoundAS.Count - 1].volume = SoundVolume(id);
        List_SoundAS[List_SoundAS.Count - 1].loop = loop;
        List_SoundAS[List_SoundAS.Count - 1].Play();
    }

    public static void PlaySound(AudioClip _ac, float _volume = 1, bool _loop = false)
    {
        foreach (var item in List_SoundAS)
        {
            if (!item.isPlaying)
            {
                item.clip = _ac;
                // This overload skips the per-id volume and uses the caller's volume, or 0 when
                // sounds are switched off.
                item.volume = SoundSwitch ? _volume : 0;
                item.loop = _loop;
                item.Play();
                return;
            }
        }

        List_SoundAS.Add(Instance.gameObject.AddComponent<AudioSource>());
        List_SoundAS[List_SoundAS.Count - 1].playOnAwake = false;
        List_SoundAS[List_SoundAS.Count - 1].clip = _ac;
        List_SoundAS[List_SoundAS.Count - 1].volume = SoundSwitch ? _volume : 0;
        List_SoundAS[List_SoundAS.Count - 1].loop = _loop;
        List_SoundAS[List_SoundAS.Count - 1].Play();
    }

    /// <summary>
    /// 停止音效
    /// </summary>
    /// <param name="id">音效在音效列表中的id</param>
    public static void Stop(int id)
    {
        // Stops every playing sound source whose clip is AudioCp[id], so stacked or looping copies
        // of that clip all stop; music sources are not searched.
        foreach (var item in List_SoundAS)
        {
            if (item.isPlaying && item.clip == Instance.AudioCp[id])
            {
                item.Stop();
            }
        }
    }

    #region 音量调节
    /// <summary>
    /// 音乐音量控制
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private static float MusicVolume(int id)
    {
        if (MusicSwitch)
        {
            // Every id falls to the default case, so the volume is 1 while music is on and 0 when
            // it is off.
            switch (id)
            {
                default:
                    return 1;
            }
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// 音效音量控制
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private static float SoundVolume(int id)
    {
        // Same rule as MusicVolume: 1 while sounds are on and 0 when off, for every id.
        if (SoundSwitch)
        {
            switch (id)
            {
                default:
                    return 1;
            }
        }
        else
        {
            return 0;
        }

    }
    #endregion
}
