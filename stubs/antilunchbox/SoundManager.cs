// Stand-in for Sound Manager Pro's SoundManager and SoundConnection (global namespace, as in the plug-in):
// no sound is played. It keeps the music and sound-effect mute state and the current sound connection
// (the music set for a level or screen), and logs their changes; sound effects are accepted and dropped. The plug-in's enums
// (SoundDuckingSetting, SoundPocketType) are in src.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SoundConnection
{
    public string level;
    public List<AudioClip> soundsToPlay;

    public SoundConnection(string level)
    {
        this.level = level;
    }
}

public class SoundManager : antilunchbox.Singleton<SoundManager>
{
    static bool musicMuted;
    static bool sfxMuted;
    static SoundConnection current = new SoundConnection("");

    // A new program starts with nothing muted and nothing playing.
    static SoundManager()
    {
        UnityEngine.Host.Engine.Resetting += () =>
        {
            musicMuted = false;
            sfxMuted = false;
            current = new SoundConnection("");
        };
    }

    public static void MuteMusic(bool toggle)
    {
        musicMuted = toggle;
        Debug.Log("music " + (toggle ? "muted" : "on"));
    }

    public static void MuteSFX(bool toggle)
    {
        sfxMuted = toggle;
        Debug.Log("sound effects " + (toggle ? "muted" : "on"));
    }

    public static bool IsMusicMuted()
    {
        return musicMuted;
    }

    public static bool IsSFXMuted()
    {
        return sfxMuted;
    }

    /// <summary>The connection playing now; one without sounds before any was played.</summary>
    public static SoundConnection GetCurrentSoundConnection()
    {
        return current;
    }

    public static SoundConnection GetSoundConnectionForThisLevel(string levelName)
    {
        return new SoundConnection(levelName) { soundsToPlay = new List<AudioClip>() };
    }

    public static void PlayConnection(string levelName)
    {
        PlayConnection(GetSoundConnectionForThisLevel(levelName));
    }

    public static void PlayConnection(SoundConnection connection)
    {
        if (connection != null && connection != current)
        {
            current = connection;
            Debug.Log("music: " + (connection.level == "" ? "(scene default)" : connection.level) + (musicMuted ? " (muted)" : ""));
        }
    }

    /// <summary>No sound groups are loaded: every group answers no clip.</summary>
    public static AudioClip LoadFromGroup(string groupName)
    {
        return null;
    }

    public static void PlaySFX(AudioClip clip, bool looping, float delay, float volume)
    {
    }

    public static void PlaySFX(string clipName, bool looping, float delay, float volume)
    {
    }
}
