/// <summary>
/// Supplies savegame metadata, the third provider taken by Save.
/// </summary>
public interface ISavegameMetaProvider
{
    ISavegameMeta GetSavegameMeta();
}
