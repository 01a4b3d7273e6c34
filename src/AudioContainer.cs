/*
 * Plays sound effects from a pool of AudioSources and one looping background track through a
 * single static instance. Each SoundType indexes an entry in soundTypeByName whose clips are used
 * in rotation. PrivatePlaySound limits how often each type can play, then PlayClip reuses an idle
 * pooled source or creates one. The music and sound switches are saved in PlayerPrefs and become
 * volume multipliers of 0 or 1; music counts as enabled only while sound is also enabled. Awake
 * fills the pool, sets the instance and starts the background track before the volume setters run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;

[System.Serializable]
public class MyAudioClip
{
    [SerializeField] public AudioClip audioClip;
    /// <summary>
    /// PlayClip sets this as the playback position just after Play, so it skips into the clip
    /// instead of waiting before it starts.
    /// </summary>
    [Range(0, 5)]
    [SerializeField]
    public float playDelay;

    [Range(0, 1)]
    [SerializeField]
    public float volume;

    [Range(-3, 3)]
    [SerializeField]
    public float pitch;

    public MyAudioClip()
    {
        volume = 1;
        pitch = 1;
    }
}


/// <summary>
/// The clips for one sound type, played in turn; delayTime is the minimum gap, in seconds, that
/// PrivatePlaySound keeps between plays of this type.
/// </summary>
[System.Serializable]
public class MyAudioList
{   
    int lastPlayIndex;

    [Range(0f, 2f)]
    [SerializeField]
    public float delayTime;

    [SerializeField] public List<MyAudioClip> list = new List<MyAudioClip>();

    public MyAudioList()
    {
        list = new List<MyAudioClip>();
    }


    public void ResetIndex()
    {
        lastPlayIndex = 0;
    }
    /// <summary>
    /// Returns the current index, then advances it and wraps at the end, so three clips give 0, 1,
    /// 2, 0 on successive calls.
    /// </summary>
    private int GetClipIndex()
    {
        int clipIndex = lastPlayIndex;
        lastPlayIndex++;
        lastPlayIndex = (lastPlayIndex >= list.Count) ? 0 : lastPlayIndex;
        return clipIndex;
    }

    public MyAudioClip NextClip()
    {   
        return list[GetClipIndex()];
    }
}

public class AudioContainer : MonoBehaviour
{   
    static AudioContainer _Instance;

    [SerializeField]
    public string[] SoundTypesNames = System.Enum.GetNames(typeof(SoundType));

    /// <summary>
    /// Looked up by the integer value of a SoundType, so entry order must follow the enum.
    /// </summary>
    [SerializeField]
    public MyAudioList[] soundTypeByName;
    [Range(0, 1)]
    [SerializeField]
    public float backgroundVolume = 0.02f;

    [SerializeField] AudioClip backgroundClip_0;
    [SerializeField] AudioClip backgroundClip_1;
    [SerializeField] AudioClip backgroundClip_2;
    [SerializeField] AudioClip backgroundClip_3;
    /// <summary>
    /// Lives apart from the sounds pool, so PlayClip's search for an idle source never takes over
    /// the music.
    /// </summary>
    AudioSource backgoundAudioSource;

    public List<AudioSource> sounds = new List<AudioSource>();
    /// <summary>
    /// Holds, for each type, the earliest Time.time at which it may play again; every entry starts
    /// at zero, so any type can play at once.
    /// </summary>
    private float[] soundsStartTime = new float[System.Enum.GetNames(typeof(SoundType)).Length];
    public GameObject AudioSource;

    public const string MUSIC_KEY = "music";
    public const string SOUND_KEY = "sound";

    bool isMusicEnabled;
    bool isSoundEnabled;

    public static AudioContainer Instance
    {
        get
        {
            return _Instance;
        }
    }

    float _soundsVolumeSettings;
    public float soundsVolumeSettings
    {
        // Only sources whose playback position is not zero are rescaled. Each gets the volume of
        // the first configured clip with the same name times the new value, so a clip volume of
        // 0.5 gives 0.5 at 1 and silence at 0. PlayClip applies the setting to the rest when they
        // next play.
        set
        {
            for (int i = 0; i < sounds.Count; i++)
            {
                AudioSource s = sounds[i];
                if (s.time != 0)
                {
                    float volume = 0f;
                    string soundName = s.clip.name;
                    var sound = soundTypeByName.SelectMany(q => q.list).First(a => a.audioClip.name == soundName);

                    volume = sound.volume * value;
                    s.volume = volume;
                }
            }

            _soundsVolumeSettings = value;
        }
        get
        {
            return _soundsVolumeSettings;
        }
    }

    float _musicVolumeSettings;
    public float musicVolumeSettings
    {
        set
        {
            _musicVolumeSettings = value;
            // With the default backgroundVolume of 0.02, the track plays at 0.02 or 0.
            backgoundAudioSource.volume = backgroundVolume * value;
        }
        get
        {
            return _musicVolumeSettings;
        }

    }

    public void ResetIndex(SoundType type)
    {
        int index = (int)type;
        MyAudioList list = soundTypeByName[index];
        list.ResetIndex();
    }

    public static AudioSource PlaySound(SoundType type)
    {
        // This static entry point never plays PaintingLineSound, and it returns null when no
        // instance exists.
        if (type == SoundType.PaintingLineSound)
            return null;

        if (Instance)
            return Instance.PrivatePlaySound(type);
        else return null;
    }

    public AudioSource PrivatePlaySound(SoundType type)
    {
        int index = (int)type;

        // Types past the end of the timing array always count as ready.
        float startTime = (index < soundsStartTime.Length) ? soundsStartTime[index] : 0;

        if (startTime <= Time.time)
        {
            MyAudioList list = soundTypeByName[index];
            // With a delayTime of 0.3 and a play at 10.0, calls for this type return null until
            // Time.time reaches 10.3.
            soundsStartTime[index] = Time.time + list.delayTime;

            MyAudioClip _item = list.NextClip();
            return PlayClip(_item.audioClip, _item.volume, _item.playDelay, _item.pitch);
        }

        return null;
    }

    /// <summary>
    /// The prefab must carry an AudioSource component; each new source is named after its position
    /// in the pool.
    /// </summary>
    private AudioSource CreateAudioSource()
    {
        GameObject newSource = Instantiate(AudioSource);
        newSource.transform.parent = transform;
        newSource.name = "Audio Source #" + sounds.Count;
        AudioSource result = newSource.GetComponent<AudioSource>();
        sounds.Add(result);

        return result;
    }

    public void StopAll()
    {
        for (int i = 0; i < sounds.Count; i++)
        {
            sounds[i].Stop();
        }
    }

    public void PauseAll()
    {
        for (int i = 0; i < sounds.Count; i++)
        {
            sounds[i].Pause();
        }
        backgoundAudioSource.Pause();
    }

    public void ResumeAll()
    {
        for (int i = 0; i < sounds.Count; i++)
        {
            AudioSource s = sounds[i];
            // Resumes only sources paused mid-clip; ones not started, never given a clip or already
            // finished stay silent.
            bool startPlayed = Mathf.Approximately(s.time, 0);
            bool finished = s.clip == null || Mathf.Approximately(s.clip.length, s.time);

            if (!startPlayed && !finished)
            {
                s.Play();
            }
        }
        // Music restarts whatever the switches say; with music off its volume is 0, so it plays
        // silently.
        backgoundAudioSource.Play();
    }

    public void StopBackgroundSound()
    {
        // Pausing keeps the track's position, so ResumeAll continues from there.
        backgoundAudioSource.Pause();
    }

    /// <summary>
    /// Takes the first pooled source that isn't playing, or adds one more to the pool; the pool
    /// never shrinks.
    /// </summary>
    private AudioSource PlayClip(AudioClip clip, float volume, float playDelay, float pitch)
    {
        int _index = -1;

        for (int i = 0; i < sounds.Count; i++)
        {
            if (!sounds[i].isPlaying)
            {
                _index = i;
                break;
            }
        }

        AudioSource newSource = null;
        if (_index > -1)
            newSource = sounds[_index];
        else
            newSource = CreateAudioSource();

        newSource.loop = false;
        // The position is reset before the clip changes, and playDelay is set only after Play
        // starts, so the offset applies to the new clip.
        newSource.time = 0;
        newSource.pitch = pitch;
        newSource.clip = clip;
        // With sound off the setting is 0, so clips still play but cannot be heard.
        newSource.volume = volume * soundsVolumeSettings;
        newSource.Play();
        newSource.time = playDelay;

        return newSource;
    }

    private void Awake()
    {
        // A second instance destroys its own object, so only the first one survives.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        SettingsInit();

        for (int i = 0; i < 5; i++)
        {
            CreateAudioSource();
        }

        // The instance must be set before InitBackgroundMusic and the volume assignments, because
        // IsMusicEnabled reads it.
        _Instance = this;
        InitBackgroundMusic();

        // This setter writes to backgoundAudioSource, so it can only run after InitBackgroundMusic
        // has created it.
        musicVolumeSettings = IsMusicEnabled() ? 1 : 0;
        soundsVolumeSettings = isSoundEnabled ? 1 : 0;
    }

    public static void SaveBackgroundMusicTime()
    {
        // InitBackgroundMusic reads this position back through GetMusicPauseTime when a new
        // instance starts.
        GameOptions.Instance.SetMusicPauseTime(Instance.backgoundAudioSource.time);
    }

    void SettingsInit()
    {
        // Missing keys default to 1, so music and sound both start enabled.
        isMusicEnabled = PlayerPrefs.GetInt(MUSIC_KEY, 1) == 1;
        isSoundEnabled = PlayerPrefs.GetInt(SOUND_KEY, 1) == 1;
    }

    public static void SetMusic(bool enabled)
    {
        PlayerPrefs.SetInt(MUSIC_KEY, enabled ? 1 : 0);
        Instance.isMusicEnabled = enabled;
        Instance.musicVolumeSettings = IsMusicEnabled() ? 1 : 0;
    }

    public static void SetSound(bool enabled)
    {
        PlayerPrefs.SetInt(SOUND_KEY, enabled ? 1 : 0);
        Instance.isSoundEnabled = enabled;
        Instance.soundsVolumeSettings = enabled ? 1 : 0;
        // Reapplying the stored music flag makes music follow the sound switch: turning sound off
        // also mutes music, without changing the saved music choice.
        SetMusic(Instance.isMusicEnabled);
    }

    public static bool IsSoundEnabled() { return Instance.isSoundEnabled; }
    public static bool IsMusicEnabled() { return Instance.isMusicEnabled && Instance.isSoundEnabled; }

    /// <summary>
    /// Eases the volume from startVolume to endVolume over animationTime seconds using SmoothStep;
    /// halfway through, the volume is at the midpoint. Once time runs out it sets endVolume
    /// exactly.
    /// </summary>
    IEnumerator TurnVolumeUp(AudioSource audioSource, float startVolume, float endVolume, float animationTime)
    {
        float timing;

        float startTime = Time.time;
        float volumeOffset = endVolume - startVolume;

        while (true)
        {
            timing = (Time.time - startTime) / animationTime;

            if (timing > 1)
                break;

            audioSource.volume = startVolume + volumeOffset * Mathf.SmoothStep(0, 1, timing);
            yield return null;
        }

        audioSource.volume = endVolume;
    }

    private void InitBackgroundMusic()
    {
        AudioClip[] backgroundArray = new AudioClip[4] {backgroundClip_0,
                backgroundClip_1,
                backgroundClip_2,
                backgroundClip_3};

        var newSound = Instantiate(AudioSource);
        // Biomes 0 to 2 pick clips 1 to 3 and any larger biome falls back to clip 1; clip 0 is
        // kept for the menu scenes.
        int index = (MenuManager.currentBiome <= 2) ? MenuManager.currentBiome : 0;

        backgoundAudioSource = newSound.GetComponent<AudioSource>();
        backgoundAudioSource.gameObject.name = "Background AudioSource";
        backgoundAudioSource.transform.parent = transform;
        // Awake overwrites this right away through musicVolumeSettings.
        backgoundAudioSource.volume = IsMusicEnabled() ? backgroundVolume : 0;

        string sceneName = SceneManager.GetActiveScene().name;
        if (sceneName == "MainMenu" || sceneName == "EmptyScene")
        {
            backgoundAudioSource.clip = backgroundArray[0];
        }
        else
        {
            backgoundAudioSource.clip = backgroundArray[index + 1];
        }

        // In Unity a lower number means higher priority, so 100 ranks above the default of 128
        // when voices run short.
        backgoundAudioSource.priority = 100;

        if (GameOptions.Instance != null)
        {
            backgoundAudioSource.time = GameOptions.Instance.GetMusicPauseTime();
        }

        backgoundAudioSource.loop = true;
        backgoundAudioSource.Play();
    }
}
