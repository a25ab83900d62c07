/*
 * Dispatched by Luminus once resources, user state and metrics have all arrived after a request of
 * the standard user content.
 */
using ValleRia.Events;

namespace Brimenex.Events
{
	public class StandardContentLoaded : Event
	{
		public const string EVENT_ID = "StandardContentLoaded";

		public StandardContentLoaded() : base(EVENT_ID)
		{
		}
	}
}
