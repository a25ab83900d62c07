using ValleRia.Logging;
using ValleRia.Events;
using Brimenex.Events;
using Brimenex.Servercomm;

namespace Brimenex.Errors.Handlers
{
	/// <summary>
	/// 	NoOp class for handling server commands. It will do NO actions in response to the event.
	/// </summary>
	public class AllNoop : BaseHandler
	{
		public AllNoop() : this( null )
		{
		}
		
		public AllNoop( IEventDispatcher _ed ) : base(_ed)
		{
		}
		
		public override bool HandleError( IEventDispatcher _ed, ServerError _ev )
		{	
			return true;
		}
	}
}
