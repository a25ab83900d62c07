using System;

namespace ValleRia.Actions {
	/// <summary>
	/// Runs a delegate after a delay. The returned sequence (delay, then the call) is already
	/// running; aborting it cancels the call.
	/// </summary>
	public static class DelayedActions {

		public static SequentialCompositeAction Execute(Action _action, TimeSpan _delay) {
			var seq = new SequentialCompositeAction (new Delay (_delay), new DelegateAction (_action));
			seq.Execute ();
			return seq;
		}

		public static SequentialCompositeAction Execute(Action _action, float _delaySeconds) {
			return Execute (_action, TimeSpan.FromSeconds (_delaySeconds));
		}
	}
}
