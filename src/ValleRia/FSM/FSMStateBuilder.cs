using System;
using ValleRia.Actions;
using ValleRia.Events;

namespace ValleRia.FSM
{
	/// <summary>
	/// Starts the declaration of a transition out of one state (see FSM.In). Call directly on
	/// the state declares an Always transition.
	/// </summary>
	public class FSMStateBuilder<TState>
	{
		private FSM<TState> m_fsm;
		private TState m_state;

		public FSMStateBuilder(FSM<TState> _fsm, TState _state)
		{
			m_fsm = _fsm;
			m_state = _state;
		}

		/// <summary>
		/// Taken on an event whose type is the given one.
		/// </summary>
		public FSMTransition<TState, Event> On(string _eventType)
		{
			return Add(new FSMTransition<TState, Event>(false, _event => _event.type == _eventType));
		}

		/// <summary>
		/// Taken on an event of class TEvent that the predicate accepts.
		/// </summary>
		public FSMTransition<TState, TEvent> On<TEvent>(Func<TEvent, bool> _predicate) where TEvent : Event
		{
			return Add(new FSMTransition<TState, TEvent>(false, _predicate));
		}

		/// <summary>
		/// Taken as soon as the state is entered.
		/// </summary>
		public FSMTransition<TState, Event> Always()
		{
			return Add(new FSMTransition<TState, Event>(true, null));
		}

		public FSMTransition<TState, Event> Call(Action _call)
		{
			return Always().Call(_call);
		}

		public FSMTransition<TState, Event> Call(IAction _action)
		{
			return Always().Call(_action);
		}

		private FSMTransition<TState, TEvent> Add<TEvent>(FSMTransition<TState, TEvent> _transition) where TEvent : Event
		{
			m_fsm.AddTransition(m_state, _transition);
			return _transition;
		}
	}
}
