/*
 * Dispatched by Luminus.Reset to the listeners of the old instance after the singleton was cleared.
 */
using ValleRia.Events;

namespace Brimenex.Events
{
	public class BrimenexInstanceWasReset : Event
	{
		public const string EVENT_ID = "BrimenexInstanceWasReset";

		public BrimenexInstanceWasReset() : base(EVENT_ID)
		{
		}
	}
}
