using Brimenex.Commands;
using Brimenex.Core;
using Brimenex.Events;
using Brimenex.GameMetrics;
using ValleRia.Events;
using ValleRia.Logging;

namespace Brimenex.Synchronization
{
	/** An implementation of the Synchronizer that is adding the possibility to 
	 * provider custom implementations of ISynchronizationStart and ISynchronizationErrorHandler */
	public class PolicyBasedSynchronizer : Synchronizer
	{
		private ISynchronizationStart m_syncStart;
		private ISynchronizationErrorHandler m_errorHandler;
		
		#region ctor
		
		/** @copydoc Synchronizer::Synchronizer() (with _syncStart, _errorHandler added to the mix as nullable params)
		 * @param _syncStart (opt) A synchronization start configuration, if none given the default will be used.
		 * @param _errorHandler (opt) An error handler to be used, if none is given the default will be used. */
		public PolicyBasedSynchronizer(	IEventDispatcher _eventDispatcher, 
		                               ICommandStorage _commands, 
		                               ICommandProcessorRunner _dradatiaRunner, 
		                               ICommandProcessor _commandProcessor, 
		                               IEventDispatcher _commandEventDispatcher, 
		                               IIdentificationInfoProvider _idProvider,
		                               ISynchronizationStart _syncStart,
		                               ISynchronizationErrorHandler _errorHandler) :
			base(_eventDispatcher, _commands, _dradatiaRunner, _commandProcessor, _commandEventDispatcher, _idProvider)
		{
			m_syncStart = _syncStart;
			m_errorHandler = _errorHandler;
		}
		
		#endregion
		
		/* Synchronizer */
		
		protected override bool ShouldStartSynchronization(Event _ev)
		{
			if (m_syncStart != null)
				return m_syncStart.ShouldStartSynchronization(_ev);
			else
				return base.ShouldStartSynchronization(_ev);
		}
		
		protected override void HandleError(ServerError _error)
		{
			if (m_errorHandler != null)
				m_continueWithNextCommand = m_errorHandler.HandleError(_error);
			else
				base.HandleError(_error);
		}
	}
}
