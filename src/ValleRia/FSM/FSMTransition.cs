using System;
using System.Collections.Generic;
using ValleRia.Actions;
using ValleRia.Events;

namespace ValleRia.FSM
{
	/// <summary>
	/// A declared transition: what triggers it, what it calls and where it leads (with no GoTo
	/// it stays in its state).
	/// </summary>
	public abstract class FSMTransition<TState>
	{
		private List<Action> m_calls = new List<Action>();
		private bool m_hasTarget;
		private TState m_target;

		public abstract bool IsAlways { get; }
		public abstract bool Accepts(Event _event);

		public bool HasTarget { get { return m_hasTarget; } }

		protected void AddCall(Action _call)
		{
			m_calls.Add(_call);
		}

		protected void SetTarget(TState _target)
		{
			m_target = _target;
			m_hasTarget = true;
		}

		internal void Fire(FSM<TState> _fsm)
		{
			foreach (var call in m_calls)
			{
				call();
			}
			if (m_hasTarget)
			{
				_fsm.CurrentState = m_target;
			}
		}
	}

	public class FSMTransition<TState, TEvent> : FSMTransition<TState> where TEvent : Event
	{
		private bool m_always;
		private List<Func<TEvent, bool>> m_predicates = new List<Func<TEvent, bool>>();

		public FSMTransition(bool _always, Func<TEvent, bool> _predicate)
		{
			m_always = _always;
			if (_predicate != null)
			{
				m_predicates.Add(_predicate);
			}
		}

		public override bool IsAlways { get { return m_always; } }

		public override bool Accepts(Event _event)
		{
			TEvent ev = _event as TEvent;
			return ev != null && m_predicates.TrueForAll(predicate => predicate(ev));
		}

		/// <summary>
		/// Adds a condition the event must also meet.
		/// </summary>
		public FSMTransition<TState, TEvent> And(Func<TEvent, bool> _predicate)
		{
			m_predicates.Add(_predicate);
			return this;
		}

		public FSMTransition<TState, TEvent> Call(Action _call)
		{
			AddCall(_call);
			return this;
		}

		/// <summary>
		/// Executes the action each time the transition is taken.
		/// </summary>
		public FSMTransition<TState, TEvent> Call(IAction _action)
		{
			AddCall(() => _action.Execute());
			return this;
		}

		public void GoTo(TState _target)
		{
			SetTarget(_target);
		}
	}
}
