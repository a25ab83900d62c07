/*
 * Player settings whose values are kept in SW.Storage under the public key constants, with a
 * default passed on each read. Every setter stores the new value first and only then asks the
 * executor to apply that one setting, so an executor reading these properties sees the new value.
 * UpdateAll applies everything at once. The constructor registers this object with the executor
 * before any Apply call can happen.
 */
using UnityEngine;

using ValleRia.Core;
using ValleRia.PersistentStorage;
using ValleRia.Localization;

using Brimenex.Core;


public class StorageBasedSettings : IPlayerSettings
{
    public const string kMusicVolumePercent = "music_volume_percent";
    public const string kSoundVolumePercent = "sound_volume_percent";
    public const string kLanguage           = "language";
    public const string kTheme              = "theme";

    private const int DEFAULT_MUSIC_VOLUME  = 80;
    private const int DEFAULT_SOUND_VOLUME  = 100;
    private const string DEFAULT_LANGUAGE   = "en";
    private const string DEFAULT_THEME      = "Plain";

    /// <summary>
    /// Gets this object through SetSettings in the constructor and is told to apply each changed
    /// setting.
    /// </summary>
    private IPlayerSettingsExecutor m_executor;

    public StorageBasedSettings(IPlayerSettingsExecutor _executor)
    {
        m_executor = _executor;

        // This object will be the delegate for the executor
        m_executor.SetSettings(this);
    }

    public void UpdateAll()
    {
        m_executor.ApplyAll();
    }

    public int MusicVolumePercent
    {
        get
        {
            // DEFAULT_MUSIC_VOLUME (80) is passed as the default; the setter does not clamp, so
            // 150 would be stored as given.
            return SW.Storage.Get(kMusicVolumePercent, DEFAULT_MUSIC_VOLUME);
        }
        set
        {
            SW.Storage.Set(kMusicVolumePercent, value);
            m_executor.ApplyMusicVolume();
        }
    }

    public int SoundVolumePercent
    {
        get
        {
            return SW.Storage.Get(kSoundVolumePercent, DEFAULT_SOUND_VOLUME);
        }
        set
        {
            SW.Storage.Set(kSoundVolumePercent, value);
            m_executor.ApplySoundVolume();
        }
    }

    public string Language
    {
        get
        {
            return SW.Storage.Get(kLanguage, DEFAULT_LANGUAGE);
        }
        set
        {
            SW.Storage.Set(kLanguage, value);
            m_executor.ApplyLanguage();
        }
    }

    public string Theme
    {
        get
        {
            return SW.Storage.Get(kTheme, DEFAULT_THEME);
        }
        set
        {
            SW.Storage.Set(kTheme, value);
            m_executor.ApplyTheme();
        }
    }

    public bool IsLangSet
    {
        get
        {
            // Checks the key itself, because Language is read with "en" as its default argument
            // and so cannot show whether a choice was ever stored.
            return SW.Storage.Exists(kLanguage);
        }
    }
}
