/*
 * Callback that EventReceiver<T> and ListenOnce call with an event already narrowed to T.
 */
namespace ValleRia.Events {
	public delegate void EventReceiverCallback<T>(T _event) where T : Event;
}
