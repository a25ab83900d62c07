/*
 * Game-facing event: Luminus dispatches it to its external listeners whenever the metrics change.
 */
using ValleRia.Events;

namespace Brimenex.Events.Public
{
	public class MetricsUpdated : Event
	{
		public const string EVENT_ID = "MetricsUpdated";

		public MetricsUpdated() : base(EVENT_ID)
		{
		}
	}
}
