using ValleRia.Logging;
using ValleRia.Events;
using System.Collections.Generic;
using Brimenex.Events;
using Brimenex.Servercomm;

namespace Brimenex.Errors.Handlers
{
	/// <summary>
	/// 	CompositeHandler is an implementation of the Composite design pattern that allows
	/// 	chaining specialized/simple handlers into a composite that can handle multiple
	/// 	events.
	/// </summary>
	public class CompositeHandler : BaseHandler
	{
		private List<BaseHandler> m_handlers;
		
		public CompositeHandler( BaseHandler _h1, BaseHandler _h2 ) : this( _h1, _h2, null )
		{}
		
		public CompositeHandler( List<BaseHandler> _handlers ) : this( _handlers, null )
		{}
		public CompositeHandler( BaseHandler _h1, BaseHandler _h2, IEventDispatcher _ed ) :
			this ( new List<BaseHandler>(){ _h1, _h2 }, _ed )
		{
		}
		
		public CompositeHandler( List<BaseHandler> _handlers, IEventDispatcher _ed ) : base( _ed )
		{
			m_handlers = new List<BaseHandler>( _handlers );
		}
		
		public override bool HandleError( IEventDispatcher _ed, ServerError _ev )
		{
			foreach( BaseHandler handler in m_handlers )
			{
				if ( handler.HandleError( _ed, _ev ) )
				{
					return true;
				}
			}
			
			return false;
		}
	}
}
