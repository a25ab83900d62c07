/*
 * A connection mode that stays in the mode it was given (an offline-only client).
 */
using ValleRia.Events;

namespace Brimenex.ConnectionMode
{
	public class BaseConnectionMode : AbstractConnectionMode
	{
		public BaseConnectionMode(IEventDispatcher _dispatcher, Mode _mode) : base(_dispatcher, _mode)
		{
		}

		public override void notify(Event _event)
		{
		}
	}
}
