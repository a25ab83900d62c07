/*
 * An EventDispatcher whose listeners always run on the main thread, the one the GlobalTick agent
 * ticks on. A dispatch on the main thread runs at once; one from another thread (e.g. a backend
 * worker) is queued, delivered on the next tick, and the calling thread waits until the listeners
 * have run (an exception of a listener is thrown again there). Without a tick agent every dispatch
 * runs at once.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using ValleRia.Tick;

namespace ValleRia.Events {
	public class MainThreadEventDispatcher : EventDispatcher, ITickListener {

		private class PendingEvent {
			public Event Event;
			public ManualResetEvent Done = new ManualResetEvent(false);
			public Exception Error;
		}

		private readonly Queue<PendingEvent> m_pending = new Queue<PendingEvent>();
		private int m_mainThreadId;
		private ITickAgent m_agent;

		public MainThreadEventDispatcher() {
			m_mainThreadId = Thread.CurrentThread.ManagedThreadId;
			AttachToTick();
		}

		public override void DispatchEvent(Event _event) {
			AttachToTick();
			if (m_agent == null || Thread.CurrentThread.ManagedThreadId == m_mainThreadId) {
				base.DispatchEvent(_event);
				return;
			}

			var pending = new PendingEvent() { Event = _event };
			lock (m_pending) {
				m_pending.Enqueue(pending);
			}
			pending.Done.WaitOne();
			pending.Done.Close();
			if (pending.Error != null) {
				ExceptionDispatchInfo.Capture(pending.Error).Throw();
			}
		}

		public void Tick(float _dt) {
			m_mainThreadId = Thread.CurrentThread.ManagedThreadId;
			while (true) {
				PendingEvent pending;
				lock (m_pending) {
					if (m_pending.Count == 0) return;
					pending = m_pending.Dequeue();
				}
				try {
					base.DispatchEvent(pending.Event);
				} catch (Exception _ex) {
					pending.Error = _ex;
				} finally {
					pending.Done.Set();
				}
			}
		}

		private void AttachToTick() {
			if (m_agent == null && GlobalTick.Agent != null) {
				m_agent = GlobalTick.Agent;
				m_agent.AddListener(this);
			}
		}
	}
}
