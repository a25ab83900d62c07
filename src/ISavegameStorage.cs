/// <summary>
/// Saves from three providers or from a whole savegame, loads one back, or deletes it.
/// </summary>
public interface ISavegameStorage
{
    void Save(ISaveGameInfoProvider _savegameProvider, IPowerUpStateInfoProvider _powerupProvider, ISavegameMetaProvider _metaProvider);
    void Save(ISavegame _savegame);
    ISavegame Load();
    void Delete();
}
