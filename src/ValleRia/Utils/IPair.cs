namespace ValleRia.Utils
{
  /// <summary>
  /// Two values kept together.
  /// </summary>
  public interface IPair<T1, T2>
  {
    T1 First { get; }
    T2 Second { get; }
  }

  /// <summary>
  /// Factory for pairs.
  /// </summary>
  public static class Pair
  {
    /// <summary>
    /// Creates a new pair.
    /// </summary>
    public static Pair<T1, T2> Create<T1, T2>(T1 _first, T2 _second)
    {
      return new Pair<T1, T2>(_first, _second);
    }

    public static MutablePair<T1, T2> CreateMutable<T1, T2>(T1 _first, T2 _second)
    {
      return new MutablePair<T1, T2>(_first, _second);
    }
  }

  /// <summary>
  /// An immutable implementation of the IPair interface.
  /// </summary>
  public class Pair<T1, T2> : IPair<T1, T2>
  {
    private T1 m_first;
    private T2 m_second;

    /// <summary>
    /// Creates a new pair using the <paramref name="_first"/> as the first
    /// value of the pair and the <paramref name="_second"/> as the second
    /// value of the pair.
    /// </summary>
    public Pair(T1 _first, T2 _second)
    {
      m_first = _first;
      m_second = _second;
    }

    public T1 First
    {
      get
      {
        return m_first;
      }
    }

    public T2 Second
    {
      get
      {
        return m_second;
      }
    }

    public override string ToString()
    {
      return string.Format("[Pair: First={0}, Second={1}]", First, Second);
    }
  }

  public class MutablePair<T1, T2> : IMutablePair<T1, T2>
  {
    private T1 m_first;
    private T2 m_second;

    public MutablePair(T1 _first, T2 _second)
    {
      m_first = _first;
      m_second = _second;
    }

    public T1 First
    {
      get
      {
        return m_first;
      }
      set
      {
        m_first = value;
      }
    }

    public T2 Second
    {
      get
      {
        return m_second;
      }
      set
      {
        m_second = value;
      }
    }

    public override string ToString()
    {
      return string.Format("[MutablePair: First={0}, Second={1}]", First, Second);
    }
  }
}
