/*
 * Scheduler driven by a tick agent: it adds up the tick deltas and dispatches a SchedulerUpdate
 * each time a whole interval has passed.
 */
using System;
using ValleRia.Events;
using ValleRia.Network.Connectivity.Events;
using ValleRia.Tick;

namespace ValleRia.Network.Connectivity {
	public class TickBasedScheduler : EventDispatcher, IScheduler, ITickListener {
		private float m_intervalSec;
		private float m_elapsedSec;

		public TickBasedScheduler(ITickAgent _agent, TimeSpan _interval)
		{
			if(_agent == null)
			{
				throw new ArgumentNullException("_agent", "A tick agent must be installed before schedulers are created.");
			}
			m_intervalSec = (float) _interval.TotalSeconds;
			_agent.AddListener(this);
		}

		public void Tick(float _dt)
		{
			m_elapsedSec += _dt;
			if(m_elapsedSec >= m_intervalSec)
			{
				m_elapsedSec = 0;
				DispatchEvent(new SchedulerUpdate());
			}
		}
	}
}
