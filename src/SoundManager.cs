/*
 * Keeps sound and music on/off flags in static fields and gates MasterAudio calls on them. The
 * flags load from the sound and music PlayerPrefs when one is read while no instance exists. The
 * On and Off methods change a flag and save it; turning music on replays the last requested music
 * group, and turning it off stops all MasterAudio playback. Instance finds or creates one
 * SoundManager that persists across scenes.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class SoundManager : MonoBehaviour
{
    static bool isSound =true;
    static bool isMusic =true;
    static SoundManager instance;

    static string currentMusic = "Bg";

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject); 
    }

    public static bool IsSound
    {
        get
        {
            // Reading a flag before any instance exists finds or creates one and loads the saved
            // values, which default to on (1).
            if (instance == null)
            {
                Instance.Load();
            }
            return isSound;
        }

        set
        {
            // The setter does not save; SoundOn, SoundOff and their music pair write the pref.
            isSound = value;
        }

    }

    public static bool IsMusic
    {
        get
        {
            if (instance == null)
            {
                Instance.Load();
            }
            return isMusic;
        }

        set
        {
            isMusic = value;
        }
    }

    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                // An existing component in the scene is reused before a new GameObject is made.
                instance = (SoundManager)FindObjectOfType(typeof(SoundManager));

                if (instance == null)
                {
                    instance = new GameObject("SoundManager").AddComponent<SoundManager>();
                }
                DontDestroyOnLoad(instance.gameObject); 
            }

            return instance;
        }
    }

    public void Load()
    {
        IsSound = (PlayerPrefs.GetInt("sound", 1) == 1);
        IsMusic = (PlayerPrefs.GetInt("music", 1) == 1);
    }

    public static void SoundOn()
    {
        if (!IsSound)
        {
            IsSound = true;
            PlayerPrefs.SetInt("sound", 1);
        }
    }
    public static void MusicOn()
    {
        if (!IsMusic)
        {
            IsMusic = true;
            PlayerPrefs.SetInt("music", 1);

            // Resumes the last group passed to PlayMusic, which is Bg until another is requested.
            PlayMusic(currentMusic);
        }
    }
    public static void SoundOff()
    {
        if (IsSound)
        {
            IsSound = false;
            PlayerPrefs.SetInt("sound", 0);
        }
    }
    public static void MusicOff()
    {
        if (IsMusic)
        {
            IsMusic = false;
            PlayerPrefs.SetInt("music", 0);
            // StopEverything halts all MasterAudio playback, sound effects included, not just the
            // music group.
            MasterAudio.StopEverything();
        }
    }
    public static bool SoundState()
    {
        // Reads the pref directly, bypassing the static flags and Load.
        return PlayerPrefs.GetInt("sound", 1) == 1 ? true : false;
    }
    public static bool MusicState()
    {
        return PlayerPrefs.GetInt("music", 1) == 1 ? true : false;
    }

    public static bool SwitchSound()
    {
        if (IsSound)
        {
            SoundManager.SoundOff();
        }
        else
        {
            SoundManager.SoundOn();
        }
        return IsSound;
    }

    public static bool SwitchMusic()
    {
        if (IsMusic)
        {
            SoundManager.MusicOff();
        }
        else
        {
            SoundManager.MusicOn();
        }
        return IsMusic;
    }

    public static void PlaySound(string group)
    {
        if (IsSound)
        {
            MasterAudio.PlaySound(group);
        }
    }

    public static void PlayMusic(string group)
    {
        // The group is remembered even while music is off, so MusicOn can play it later.
        currentMusic = group;
        if (IsMusic)
        {
            MasterAudio.PlaySound(group);
        }
    }

    public static void StopMusic(string group)
    {
        if (IsMusic)
            MasterAudio.StopAllOfSound(group);
    }

    public static void StopSound(string group)
    {
        if (IsSound)
            MasterAudio.StopAllOfSound(group);
    }
}
