namespace ValleRia.Games
{
  /// <summary>
  /// Moves the number an INumericDisplay shows, either at once or rolling over time.
  /// </summary>
  public interface INumberRoller
  {
    void SetValueImmediately(double _value);
    void RollTo(double _value);
  }
}
