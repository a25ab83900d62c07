/*
 * Hands work from worker threads to the main thread: Post queues an action and the tick agent's
 * next tick runs it. Listen, called on the main thread, attaches the queue to the current tick
 * agent. Without a tick agent there is no main loop to wait for, and Post runs the action at once.
 */
using System;
using System.Collections.Concurrent;
using ValleRia.Tick;

namespace ValleRia.StlAbstraction.Net
{
	public class MainThreadQueue : ITickListener
	{
		private static readonly MainThreadQueue s_instance = new MainThreadQueue();

		private ConcurrentQueue<Action> m_actions = new ConcurrentQueue<Action>();
		private volatile ITickAgent m_agent;

		private MainThreadQueue()
		{
		}

		public static void Listen()
		{
			ITickAgent agent = GlobalTick.Agent;
			if (agent != null && agent != s_instance.m_agent)
			{
				agent.AddListener(s_instance);
				s_instance.m_agent = agent;
			}
		}

		public static void Post(Action _action)
		{
			if (s_instance.m_agent == null)
			{
				_action();
				return;
			}
			s_instance.m_actions.Enqueue(_action);
		}

		public void Tick(float _dt)
		{
			Action action;
			while (m_actions.TryDequeue(out action))
			{
				action();
			}
		}
	}
}
