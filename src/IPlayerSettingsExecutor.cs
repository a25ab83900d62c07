/// <summary>
/// Applies the settings given to SetSettings, all at once or one setting at a time.
/// </summary>
public interface IPlayerSettingsExecutor
{
    void SetSettings(IPlayerSettings _settings);
    void ApplyAll();
    void ApplyMusicVolume();
    void ApplySoundVolume();
    void ApplyLanguage();
    void ApplyTheme();
}
