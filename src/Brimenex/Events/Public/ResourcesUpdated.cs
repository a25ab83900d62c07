/*
 * Game-facing event: Luminus dispatches it to its external listeners on every ResourcesChange.
 */
using ValleRia.Events;

namespace Brimenex.Events.Public
{
	public class ResourcesUpdated : Event
	{
		public const string EVENT_ID = "ResourcesUpdated";

		public ResourcesUpdated() : base(EVENT_ID)
		{
		}
	}
}
