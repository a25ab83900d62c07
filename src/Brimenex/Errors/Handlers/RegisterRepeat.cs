using ValleRia.Logging;
using ValleRia.Events;
using Brimenex.Commands;
using Brimenex.Events;
using Brimenex.Servercomm;

namespace Brimenex.Errors.Handlers
{
	/// <summary>
	/// 	RegisterRepeat is a specific handler that will dispatch a Login event to re-register
	/// 	and will enqueue the last command to retry/repeat it after the login completes.
	/// </summary>
	public class RegisterRepeat : BaseHandler
	{
		ServerResponseStatus 	m_status;
		
		public RegisterRepeat( ServerResponseStatus _status ) : this ( _status, null )
		{}
		
		public RegisterRepeat( ServerResponseStatus _status, IEventDispatcher _ed ) : base( _ed )
		{
			m_status = _status;
		}
		
		protected void RegisterAndRepeatLastCommand( IEventDispatcher _ed, ServerError _ev )
		{
			// Execute default login action:
			Logger.Warning(" Executing Login from :" + this);
			_ed.DispatchEvent( new CommandDirective( CommandDirective.Type.Login ) );
			
			// Repeat last command:
			DispatchCommand( _ed, _ev.BasicCommand );
		}
		
		public override bool HandleError( IEventDispatcher _ed, ServerError _ev )
		{
			if ( _ev.ServerResponse.Status != m_status )
			{
				return false;
			}
			
			RegisterAndRepeatLastCommand( _ed, _ev );
			return true;
		}
	}
}
