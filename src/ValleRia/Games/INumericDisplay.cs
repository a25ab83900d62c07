namespace ValleRia.Games
{
  /// <summary>
  /// Something that shows a number (a score or coin label); number rollers set its Value.
  /// </summary>
  public interface INumericDisplay
  {
    double Value { get; set; }
  }
}
