/*
 * Test on one event, which the filters and CreatePredicate use to accept or skip events.
 */
namespace ValleRia.Events {
	public delegate bool EventReceiverPredicate<T>(T _event) where T : Event;
}
