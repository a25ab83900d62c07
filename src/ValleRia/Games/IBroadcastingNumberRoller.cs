using ValleRia.Events;

namespace ValleRia.Games
{
  /// <summary>
  /// A number roller that dispatches NumberRollingComplete when a roll has reached its target.
  /// </summary>
  public interface IBroadcastingNumberRoller : INumberRoller, IEventDispatcher
  {
  }
}
