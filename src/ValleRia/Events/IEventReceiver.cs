/*
 * EventDispatcher calls notify on each listener not yet removed, highest priority first.
 */
namespace ValleRia.Events {
	public interface IEventReceiver {
		void notify(Event _event);
	}
}
