/// <summary>
/// Gathers game state, power-ups and metadata from three providers into one Savegame and passes it
/// to the subclass's Save. The subclass decides where the text goes and uses the shared serializer
/// through Serialize and Unserialize.
/// </summary>
public abstract class AbstractSavegameStorage : ISavegameStorage
{
  private SavegameSerializer m_serializer;

  public AbstractSavegameStorage()
  {
    m_serializer = new SavegameSerializer();
  }

  public void Save(ISaveGameInfoProvider _savegameProvider, IPowerUpStateInfoProvider _powerupProvider,
    ISavegameMetaProvider _metaProvider)
  {
    Savegame save = new Savegame(_savegameProvider.GetSavegameState());
    // These two values overwrite the power-up state and meta that were copied from the savegame
    // state.
    save.PowerupState = _powerupProvider.GetPowerupState();
    save.Meta = _metaProvider.GetSavegameMeta();
    Save(save);
  }


  public abstract void Save(ISavegame _savegame);

  protected string Serialize(ISavegame _savegame)
  {
    return m_serializer.Serialize(_savegame);
  }

  protected ISavegame Unserialize(string _serialized)
  {
    return m_serializer.Unserialize(_serialized);
  }

  public abstract ISavegame Load();
  public abstract void Delete();
}
