namespace ValleRia.Tick
{
  /// <summary>
  /// Drives the ticks of the main thread: listeners get one each frame, once-listeners only the
  /// next one.
  /// </summary>
  public interface ITickAgent
  {
    void Start();
    void Stop();
    void AddListener(ITickListener _listener);
    void AddListenerOnce(ITickListener _listener);
    void RemoveListener(ITickListener _listener);
    bool HasListener(ITickListener _listener);
  }
}
