using ValleRia.Logging;
using ValleRia.Events;
using Brimenex.Events;
using Brimenex.Servercomm;

namespace Brimenex.Errors.Handlers
{
	/// <summary>
	/// 	NoOp class for handling server commands. It will do NO actions in response to the event.
	/// </summary>
	public class Noop : BaseHandler
	{
		private ServerResponseStatus m_status;
		
		public Noop( ServerResponseStatus _status ) : this( _status, null )
		{}
		public Noop( ServerResponseStatus _status, IEventDispatcher _ed ) : base( _ed )
		{
			m_status = _status;
		}
		
		public override bool HandleError( IEventDispatcher _ed, ServerError _ev )
		{
			if ( _ev.ServerResponse.Status != m_status )
			{
				return false;
			}
		
			return true;
		}
	}
}
