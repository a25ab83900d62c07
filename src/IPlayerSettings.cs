/// <summary>
/// Player preferences: volumes as percents, language, theme, and whether a language was chosen.
/// </summary>
public interface IPlayerSettings
{
    void UpdateAll();
    int MusicVolumePercent { get; set; }
    int SoundVolumePercent { get; set; }
    string Language { get; set; }
    string Theme { get; set; }
    bool IsLangSet { get; }
}
