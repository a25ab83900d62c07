namespace ValleRia.Events {
	/// <summary>
	/// Keeps listeners and sends events to them. Listeners with a higher priority are notified
	/// first; equal priorities in the order they were added.
	/// </summary>
	public interface IEventDispatcher {
		void AddListener(IEventReceiver _listener);
		void AddListener(IEventReceiver _listener, int _priority);
		void RemoveListener(IEventReceiver _listener);
		bool HasListener(IEventReceiver _listener);
		void DispatchEvent(Event _event);
	}
}
