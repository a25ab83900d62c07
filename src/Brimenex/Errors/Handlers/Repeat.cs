using ValleRia.Logging;
using ValleRia.Events;
using Brimenex.Commands;
using Brimenex.Events;
using Brimenex.Servercomm;

namespace Brimenex.Errors.Handlers
{
	/// <summary>
	/// 	Repeat is a specific handler that will enqueue the last command to retry/repeat it.
	/// </summary>
	public class Repeat : BaseHandler
	{
		ServerResponseStatus 	m_status;
		
		public Repeat( ServerResponseStatus _status ) : this ( _status, null )
		{}
		
		public Repeat( ServerResponseStatus _status, IEventDispatcher _ed ) : base( _ed )
		{
			m_status = _status;
		}
		
		protected void RepeatLastCommand( IEventDispatcher _ed, ServerError _ev )
		{
			// Repeat last command:
			DispatchCommand( _ed, _ev.BasicCommand );
		}
		
		public override bool HandleError( IEventDispatcher _ed, ServerError _ev )
		{
			if ( _ev.ServerResponse.Status != m_status )
			{
				return false;
			}
			
			RepeatLastCommand( _ed, _ev );
			return true;
		}
	}
}
