/*
 * The runner Luminus hands every command to. Commands wait in a queue ordered by priority (higher
 * first, equal priorities in arrival order). On each tick of the global tick agent, when no
 * command is running, the next one starts on a worker thread, so a slow request does not hold up
 * the frame; its events reach the listeners through the (main-thread) dispatcher. Around each
 * command it dispatches CommandExecution Started and Finished, and it pulses Lock when a command
 * ends, which the Synchronizer waits on before it syncs.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ValleRia.Events;
using ValleRia.Tick;
using Brimenex.Events;

namespace Brimenex.Commands
{
	public class CommandProcessorRunner : ICommandProcessorRunner
	{
		private class Entry
		{
			public BasicCommand Command;
			public int Priority;
			public long Order;
		}

		private IEventDispatcher m_dispatcher;
		private ICommandProcessor m_processor;
		private List<Entry> m_queue;
		private long m_order;
		private object m_lock;
		private bool m_processing;
		private bool m_destroyed;
		private TickReceiver m_tickReceiver;
		private ITickAgent m_agent;

		public CommandProcessorRunner(IEventDispatcher _dispatcher)
		{
			m_dispatcher = _dispatcher;
			m_queue = new List<Entry>();
			m_lock = new object();
			m_tickReceiver = new TickReceiver(Tick);
			CheckAttachToTick();
		}

		public object Lock { get { return m_lock; } }

		public bool CurrentlyProcessing
		{
			get
			{
				lock(m_lock)
				{
					return m_processing;
				}
			}
		}

		public void SetCommandProcessor(ICommandProcessor _processor)
		{
			m_processor = _processor;
		}

		public void RunCommand(BasicCommand _cmd, int _priority = 0)
		{
			lock(m_lock)
			{
				if(m_destroyed)
				{
					return;
				}
				m_queue.Add(new Entry { Command = _cmd, Priority = _priority, Order = m_order++ });
			}
			CheckAttachToTick();
		}

		public void Destroy()
		{
			lock(m_lock)
			{
				m_destroyed = true;
				m_queue.Clear();
			}
			if(m_agent != null)
			{
				m_agent.RemoveListener(m_tickReceiver);
				m_agent = null;
			}
		}

		/// <summary>
		/// The tick agent may be set up after Luminus, so the runner attaches once it exists.
		/// </summary>
		private void CheckAttachToTick()
		{
			if(m_agent == null && !m_destroyed && GlobalTick.Agent != null)
			{
				m_agent = GlobalTick.Agent;
				m_agent.AddListener(m_tickReceiver);
			}
		}

		private void Tick(float _dt)
		{
			Entry next = null;
			lock(m_lock)
			{
				if(m_processing || m_destroyed || m_queue.Count == 0 || m_processor == null)
				{
					return;
				}
				foreach(Entry entry in m_queue)
				{
					if(next == null || entry.Priority > next.Priority || (entry.Priority == next.Priority && entry.Order < next.Order))
					{
						next = entry;
					}
				}
				m_queue.Remove(next);
				m_processing = true;
			}

			m_dispatcher.DispatchEvent(new CommandExecution(next.Command, CommandExecution.Status.Started));
			ValleRia.StlAbstraction.Thread.Create(_thread => Process(next.Command)).Start();
		}

		private void Process(BasicCommand _cmd)
		{
			try
			{
				m_processor.ProcessCommand(_cmd);
			}
			catch(Exception e)
			{
				Brimenex.Core.Luminus.Logger.Error("Error while processing " + _cmd + ": " + e);
			}
			lock(m_lock)
			{
				m_processing = false;
				Monitor.PulseAll(m_lock);
			}
			m_dispatcher.DispatchEvent(new CommandExecution(_cmd, CommandExecution.Status.Finished));
		}
	}
}
