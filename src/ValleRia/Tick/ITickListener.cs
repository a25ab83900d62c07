namespace ValleRia.Tick
{
  /// <summary>
  /// Receives a tick each frame with the seconds passed since the previous one.
  /// </summary>
  public interface ITickListener
  {
    void Tick(float _dt);
  }
}
