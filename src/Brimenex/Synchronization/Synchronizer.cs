using System;

using Brimenex.Commands;
using Brimenex.Core;
using Brimenex.Events;
using Brimenex.GameMetrics;

using ValleRia.Events;
using ValleRia.StlAbstraction;
using ValleRia.Logging;
using System.Collections.Generic;
using ValleRia.Tick;
using ValleRia.Collections;

namespace Brimenex.Synchronization
{
	/** A client that knows how to send commands to the server.
	 * The standard synchronizer behavior on server error will be to halt execution of queued commands
	 * but this does not hold true for the history sync operations */
	public class Synchronizer : IEventReceiver
	{
		protected ICommandStorage m_commandStorage;
		protected ICommandProcessorRunner m_dradatiaRunner;
		protected ICommandProcessor m_commandProcessor;
		protected bool m_continueWithNextCommand;

		private IEventDispatcher m_eventDispatcher;
		private IEventDispatcher m_commandEventDispatcher;
		private IIdentificationInfoProvider m_idProvider;
		
		private bool m_syncing;
		private bool m_abort;
		private bool m_directedToSync;
		private bool m_resourcesReceived;
		private int m_totalSynced;
		private int m_totalToSync;
		
		#region ctor
		
		/** @param _eventDispatcher An event dispatcher to be used to send commands.
		 * @param _commandStorage The storage to persist failed commands and retrieve
		 *        when there are chances to sync again,
		 * @param _dradatiaRunner The command processor runner to be used to sync,
		 * @param _commandProcessor A command processor to execute commands.
		 * @param _commandEventDispatcher An event dispatcher dedicated to receive events relevant for the command processor,
		 * @param _idProvider A provider of identification info, used to obtain the token of the user. */
		public Synchronizer( IEventDispatcher _eventDispatcher, 
		                   ICommandStorage _commandStorage, 
		                   ICommandProcessorRunner _dradatiaRunner, 
		                   ICommandProcessor _commandProcessor, 
		                   IEventDispatcher _commandEventDispatcher, 
		                   IIdentificationInfoProvider _idProvider )
		{
			m_eventDispatcher = _eventDispatcher;
			
			m_commandStorage = _commandStorage;
			m_dradatiaRunner = _dradatiaRunner;
			m_commandProcessor = _commandProcessor;
			m_commandEventDispatcher = _commandEventDispatcher;
			m_idProvider = _idProvider;
			m_totalSynced = 0;
			m_syncing = false;
			m_abort = false;
			m_directedToSync = false;
			m_resourcesReceived = false;
		}
		
		#endregion

		private void CheckStartSyncing(Event _event)
		{
			if (!m_syncing &&
			    ShouldStartSynchronization(_event) &&
			    !string.IsNullOrEmpty(m_idProvider.UserToken) &&
			    m_resourcesReceived)
			{
				StartSyncing();
			}
		}
		
		private void StartSyncing()
		{
			m_syncing = true;
			m_abort = false;
			m_continueWithNextCommand = true;
			Thread.Create(SyncThread).Start();
		}
		
		#region IEventReceiver
		
		private void SaveOfflineCommand(SaveForSynchronization _event)
		{
			BasicCommand saveCmd = _event.Command;
				
			if (saveCmd != null)
				m_commandStorage.Enqueue(saveCmd);
		}
		
		public void notify(Event _event)
		{
			if (_event.type == "SaveForSynchronization")
			{
				SaveOfflineCommand(_event as SaveForSynchronization);
			}
			else if (_event.type == "SyncDirective")
			{
				var directive = _event as SyncDirective;
				if (directive.DirectiveType == SyncDirective.Type.Abort)
				{
					m_abort = true;
				}
				else
				{
					m_directedToSync = true;
					CheckStartSyncing(_event);
				}
			}
			else if (_event.type == "UserTokenApplied")
			{
				// After sign in, we need to check to see if there are saved commands on disk
				m_commandStorage.Reload();
				CheckStartSyncing(_event);
			}
			else if (_event.type == "ResourcesChange")
			{
				Luminus.Logger.Debug("ResourcesChange event just arrived at the synchronizer. Will check to see if syncing should start.");
				m_resourcesReceived = true;
				CheckStartSyncing(_event);
			}
			else if (_event.type == "ConnectionModeChanged")
			{
				CheckStartSyncing(_event);
			}
			else if (_event.type == "ServerError")
			{
				OnServerError(_event as ServerError);
			}
		}
		
		#endregion
		
		protected virtual void OnServerError(ServerError _event)
		{
			HandleError(_event);
			DispatchEventToCommandProcessor( new ErrorHandled(_event) );
			CheckDispatchCompleteEvent();
		}
		
		#region Event dispatching
		
		protected void DispatchEventToCommandProcessor(Event _e)
		{
			m_commandEventDispatcher.DispatchEvent(_e);
		}

		#endregion
		
		#region Template methods
		
		/* Template methods that can be customized by subclasses */
		protected virtual bool ShouldStartSynchronization(Event _event)
		{
			return false;
		}
		
		protected virtual void HandleError(ServerError _error)
		{
			m_continueWithNextCommand = false;
		}
		
		protected virtual bool ContinueWithNextCommand()
		{
			return m_continueWithNextCommand;
		}

		#endregion
		
		/** synchronization logic goes here */
		protected void SyncThread(IThread _thisThread)
		{
			m_totalToSync = m_commandStorage.Count;
			m_totalSynced = 0;
			DispatchSyncEvent(Sync.Type.Start);
			
			// Wait for Dradatia to stop processing commands
			DispatchHelper<CommandExecution>.WaitForEventWithLock(m_eventDispatcher, m_dradatiaRunner.Lock, () => { return m_dradatiaRunner.CurrentlyProcessing; }, _ev => _ev.CommandStatus == CommandExecution.Status.Finished );

			// Wait one tick so that the command processor has finished its cleanup before syncing starts.
			TickHelper.WaitTicks(1);
			
			// When logged off, we definitely need to exit 
			if (m_idProvider.UserToken == "")
				m_abort = true;
			
			// Dispatch initial progress
			Progress();
			
			Luminus.Logger.Info("Synchronizer is preparing to sync " + m_totalToSync + " commands...");
			while (m_commandStorage.Count > 0)
			{
				if (m_abort)
					break;
				
				var cmd = m_commandStorage.Peek();
				if (cmd == null)
				{
					m_continueWithNextCommand = true;
				}
				else
				{
					try
					{
						m_commandProcessor.ProcessCommand(m_commandStorage.Peek());
					}
					catch(Exception e)
					{
						Luminus.Logger.Error("Error in the synchronization thread", new Dictionary<string, object>() { { "exception", e } });
						break;
					}
				}
				
				// Has the command executed?
				if (ContinueWithNextCommand() == false)
					break;
				
				// Remove current command and move to the next one
				m_commandStorage.Dequeue();
				
				// Progress
				m_totalSynced++;
				Progress();
			}
			
			// Finish sync
			m_syncing = false;
			if (m_totalSynced == m_totalToSync && m_totalSynced > 0)
			{
				// We just did a sync. It's time to check for history changes (like new offline earnings ...)
				Luminus.Logger.Debug("Queue GetGameState and GetUserMetrics", null);
				int priority = 1;
				m_eventDispatcher.DispatchEvent(new Command(new BasicCommand("get_game_state"), priority));
				m_eventDispatcher.DispatchEvent(new Command(new BasicCommand("get_user_metrics"), priority));
			}
			if (m_totalSynced != m_totalToSync)
			{
				DispatchSyncEvent(Sync.Type.Failure);
			}
			DispatchCompleteEvent();
		}
		
		#region Event dispatching
		
		private void CheckDispatchCompleteEvent()
		{
			if (m_directedToSync == true)
			{
				DispatchCompleteEvent();
				m_directedToSync = false;
			}
		}
		
		private void DispatchCompleteEvent()
		{
			DispatchSyncEvent(Sync.Type.End);
		}
		
		/** Dispatches a progress Sync event */
		private void Progress()
		{
			DispatchSyncEvent(global::Brimenex.Events.Sync.Type.Progress);
		}
		
		private void DispatchSyncEvent(Sync.Type _type)
		{
			m_eventDispatcher.DispatchEvent(new Sync(_type, m_totalSynced, m_totalToSync));
		}
		
		#endregion
	}
}
