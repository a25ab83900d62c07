/*
 * Holds the shared tick agent that TickHelper registers its listeners with.
 */
using ValleRia.Events;

namespace ValleRia.Tick
{
  public static class GlobalTick
  {
    public static ITickAgent Agent { get; set; }
  }
}
