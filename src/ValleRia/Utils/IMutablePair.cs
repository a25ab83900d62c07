namespace ValleRia.Utils
{
  /// <summary>
  /// A pair whose values can be changed.
  /// </summary>
  public interface IMutablePair<T1, T2>
  {
    T1 First { get; set; }
    T2 Second { get; set; }
  }
}
