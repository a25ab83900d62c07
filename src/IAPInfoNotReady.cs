/*
 * Marker event with no data, identified only by its EVENT_ID.
 */
using ValleRia.Events;
using Debug = System.Diagnostics.Debug;

public class IAPInfoNotReady : Event {
    public const string EVENT_ID = "IAPInfoNotReady";

    public IAPInfoNotReady() : base(EVENT_ID) {
    }
}
