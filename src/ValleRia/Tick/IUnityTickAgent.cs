namespace ValleRia.Tick
{
  /// <summary>
  /// A tick agent fed by a Unity component's Update.
  /// </summary>
  public interface IUnityTickAgent : ITickAgent
  {
    void OnUpdate();
  }
}
