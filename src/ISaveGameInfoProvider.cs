/// <summary>
/// Supplies the current savegame state, one of the providers taken by Save.
/// </summary>
public interface ISaveGameInfoProvider
{
    ISavegame GetSavegameState();
}
