/*
 * Base of every event sent through an IEventDispatcher. `type` names the event (subclasses pass
 * their EVENT_ID), and listeners branch on it before casting to the concrete class.
 */
namespace ValleRia.Events {
	public class Event {

		public readonly string type;

		public Event(string _type) {
			type = _type;
		}

		public override string ToString () {
			return "[" + GetType().Name + ": type=" + type + "]";
		}
	}
}
