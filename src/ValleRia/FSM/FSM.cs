/*
 * A finite state machine driven by events. Transitions are declared per state with In(state):
 * On("type") or On<TEvent>(predicate) (narrowed with And), Always() for one taken as soon as the
 * state is entered, then Call(...) for what runs on the way and GoTo(target). Run(ev) takes the
 * first transition of the current state that accepts the event, runs its calls, enters the target
 * and follows Always transitions from there. Events that Run gets while a transition is running
 * (e.g. from one of its calls) are queued and handled after it, in the state it led to.
 */
using System.Collections.Generic;
using ValleRia.Events;

namespace ValleRia.FSM
{
	public class FSM<TState>
	{
		private Dictionary<TState, List<FSMTransition<TState>>> m_transitions;
		private Queue<Event> m_pending;
		private bool m_running;

		public FSM()
		{
			m_transitions = new Dictionary<TState, List<FSMTransition<TState>>>();
			m_pending = new Queue<Event>();
		}

		public TState CurrentState { get; set; }

		public FSMStateBuilder<TState> In(TState _state)
		{
			return new FSMStateBuilder<TState>(this, _state);
		}

		internal void AddTransition(TState _state, FSMTransition<TState> _transition)
		{
			List<FSMTransition<TState>> transitions;
			if (!m_transitions.TryGetValue(_state, out transitions))
			{
				transitions = new List<FSMTransition<TState>>();
				m_transitions[_state] = transitions;
			}
			transitions.Add(_transition);
		}

		public void Run(Event _event)
		{
			lock (m_pending)
			{
				m_pending.Enqueue(_event);
				if (m_running) return;
				m_running = true;
			}

			try
			{
				while (true)
				{
					Event next;
					lock (m_pending)
					{
						if (m_pending.Count == 0)
						{
							m_running = false;
							return;
						}
						next = m_pending.Dequeue();
					}
					Handle(next);
				}
			}
			catch
			{
				lock (m_pending)
				{
					m_pending.Clear();
					m_running = false;
				}
				throw;
			}
		}

		private void Handle(Event _event)
		{
			FSMTransition<TState> transition = Find(t => !t.IsAlways && t.Accepts(_event));
			if (transition == null)
			{
				return;
			}

			transition.Fire(this);
			while (transition.HasTarget)
			{
				transition = Find(t => t.IsAlways);
				if (transition == null)
				{
					break;
				}
				transition.Fire(this);
			}
		}

		private FSMTransition<TState> Find(System.Predicate<FSMTransition<TState>> _match)
		{
			List<FSMTransition<TState>> transitions;
			if (!m_transitions.TryGetValue(CurrentState, out transitions))
			{
				return null;
			}
			return transitions.Find(_match);
		}

		public override string ToString()
		{
			return string.Format("[FSM: CurrentState={0}]", CurrentState);
		}
	}
}
