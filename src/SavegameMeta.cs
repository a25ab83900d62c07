/*
 * Stores a savegame's Duration, TimeSpan.Zero by default; the serializer writes it as total
 * seconds.
 */
using System;

public class SavegameMeta : ISavegameMeta
{
  private TimeSpan m_dur;

  public SavegameMeta() : this(TimeSpan.Zero)
  {
  }
  public SavegameMeta(TimeSpan _dur)
  {
    m_dur = _dur;
  }

  public TimeSpan Duration
  {
    get { return m_dur; }
    set { m_dur = value; }
  }
}
