/*
 * Keeps serialized savegames in an in-memory list of slots, and CurrentIndex picks the slot that
 * Save, Load and Delete use. Read-only mode makes Save and Delete no-ops, though Add still
 * appends.
 */
using System.Collections.Generic;
using System.Linq;

public class MemoizedSavegameStorage : AbstractSavegameStorage
{
  private IList<string> m_serializedSaves;
  private bool m_readOnly;
  public int CurrentIndex = 0;

  public MemoizedSavegameStorage(bool _readOnly, params string[] _saves) : this(_readOnly,_saves.ToList())
  {
  }

  public MemoizedSavegameStorage(bool _readOnly) : this(_readOnly, new List<string>())
  {
  }

  public MemoizedSavegameStorage(bool _readOnly, IList<string> _saves)
  {
    m_readOnly = _readOnly;
    // ToList copies the input, so later Add calls leave the caller's list unchanged.
    m_serializedSaves = _saves.ToList();
  }

  public MemoizedSavegameStorage Add(string _save)
  {
    m_serializedSaves.Add(_save);
    return this;
  }

  public override void Save(ISavegame _savegame)
  {
    if (m_readOnly)
    {
      return;
    }

    // Pads the list with null slots: an empty list with CurrentIndex 2 grows to three entries
    // before slot 2 is written.
    while (m_serializedSaves.Count <= CurrentIndex)
    {
      m_serializedSaves.Add(null);
    }

    m_serializedSaves[CurrentIndex] = Serialize(_savegame);
  }

  public override ISavegame Load()
  {
    // There is no padding here, so an index past the end throws, and a deleted or padded slot
    // hands null to Unserialize.
    return Unserialize(m_serializedSaves[CurrentIndex]);
  }

  public override void Delete()
  {
    if (m_readOnly)
    {
      return;
    }

    m_serializedSaves[CurrentIndex] = null;
  }
}
