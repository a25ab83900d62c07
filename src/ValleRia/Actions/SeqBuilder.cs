using System;

namespace ValleRia.Actions {
	/// <summary>
	/// Builds a SequentialCompositeAction step by step; an Add with a time adds a Delay after
	/// that step.
	/// </summary>
	public class SeqBuilder {

		private SequentialCompositeAction m_sequence = new SequentialCompositeAction ();

		public SeqBuilder Add(IAction _action) {
			m_sequence.Add (_action);
			return this;
		}

		public SeqBuilder Add(IAction _action, TimeSpan _delayAfter) {
			return Add (_action).AddDelay (_delayAfter);
		}

		public SeqBuilder Add(IAction _action, float _delayAfterSeconds) {
			return Add (_action).AddDelay (_delayAfterSeconds);
		}

		public SeqBuilder Add(Action _action) {
			return Add (new DelegateAction (_action));
		}

		public SeqBuilder Add(Action _action, float _delayAfterSeconds) {
			return Add (new DelegateAction (_action), _delayAfterSeconds);
		}

		public SeqBuilder AddDelay(TimeSpan _delay) {
			return Add (new Delay (_delay));
		}

		public SeqBuilder AddDelay(float _seconds) {
			return AddDelay (TimeSpan.FromSeconds (_seconds));
		}

		public SequentialCompositeAction Create() {
			return m_sequence;
		}

		/// <summary>
		/// The sequence wrapped in a Repeat (a negative count repeats until aborted).
		/// </summary>
		public Repeat CreateRepeat(int _times) {
			return new Repeat (m_sequence, _times);
		}
	}
}
