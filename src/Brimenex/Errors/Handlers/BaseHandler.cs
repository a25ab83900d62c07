using System.Threading;
using ValleRia.Events;
using ValleRia.Logging;
using Brimenex.Core;
using Brimenex.Servercomm;
using Brimenex.Events;
using Brimenex.Commands;

namespace Brimenex.Errors.Handlers
{
	/// <summary>
	/// 	Base handler implementation that handles Luminus-level server errors.
	/// 	It is an event listener that will react to server errors and try to
	/// 	handle them accordingly.
	/// 	
	/// 	Handlers can be chained to handle more than one specific error. Each specific
	/// 	handler handles only one error. 
	/// </summary>
	public abstract class BaseHandler : IEventReceiver
	{
		private		static	int 					m_priority = 1;
		
		private		IEventDispatcher 		m_eventDispatcher = null;
		
		public BaseHandler( IEventDispatcher _eventDispatcher )
		{
			m_eventDispatcher = _eventDispatcher;
		}
		
		public void notify( Event _ev )
		{
			if ( m_eventDispatcher == null )
			{
				return;
			}
			
			if ( _ev.type == "ServerError" )
			{
				// Trying to handle a new error, so increase the priority.
				// All commands dispatched from this point will have one more priority level over
				// older commands:
				
				Interlocked.Increment( ref m_priority );
				
				ServerError error = _ev as ServerError;
				
				if ( HandleError( m_eventDispatcher, error ) )
				{
					m_eventDispatcher.DispatchEvent( new ErrorHandled( error ) );
				}
				else
				{
					Luminus.Logger.Warning( "Luminus BaseHandler: There was no handler to handle the following server error: " + error.ServerResponse.Status );
				}
			}
		}
		
		protected void DispatchCommand( IEventDispatcher _ed, BasicCommand _cmd )
		{
			_ed.DispatchEvent( new Command( _cmd, m_priority ) );
		}
		
		public abstract bool HandleError( IEventDispatcher _ed, ServerError _ev );
	}
}
