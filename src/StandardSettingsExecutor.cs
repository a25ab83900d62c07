/*
 * Applies the stored player settings to music volume, sound volume, language and theme.
 * SetSettings must be called before any Apply method, because every Apply method reads the stored
 * settings. ApplyAll applies the four settings in a fixed order.
 */
#region STANDARD USINGS
#endregion

#region PROJECT USINGS
using DarkTonic.MasterAudio;
using ValleRia.Localization;
#endregion

/// <summary>
/// Applies the player's settings to audio, language and theme
/// </summary>
public class StandardSettingsExecutor : IPlayerSettingsExecutor
{
	#region FIELDS
	private IPlayerSettings m_settings;
	#endregion

	public void SetSettings (IPlayerSettings _settings)
	{
		m_settings = _settings;
	}

	public void ApplyAll ()
	{
		ApplyMusicVolume ();
		ApplySoundVolume ();
		ApplyLanguage ();
		ApplyTheme ();
	}

	public void ApplyMusicVolume ()
	{
		// Converts the percentage into a 0 to 1 range, so 75 becomes 0.75.
		PersistentAudioSettings.MusicVolume = Settings.MusicVolumePercent / 100f;
	}

	public void ApplySoundVolume ()
	{
		PersistentAudioSettings.MixerVolume = Settings.SoundVolumePercent / 100f;
	}

	public void ApplyLanguage ()
	{
		Localizer.CurrentLang = Settings.Language;
	}

	public void ApplyTheme ()
	{
		ThemeSelector.Instance.ActivateTheme (Settings.Theme);
	}

	private IPlayerSettings Settings {
		get {
			return m_settings;
		}
	}
}
