/*
 * Event that a broadcasting number roller dispatches under EVENT_ID, carrying the value the roll
 * reached.
 */
using ValleRia.Events;

namespace ValleRia.Games
{
  public class NumberRollingComplete : Event
  {
    public const string EVENT_ID = "NumberRollingComplete";

    public readonly double Value;

    public NumberRollingComplete(double _value) : base(EVENT_ID)
    {
      Value = _value;
    }
  }
}
