/*
 * The standard IEventDispatcher. Listeners are kept sorted by priority (highest first, equal ones
 * in the order they were added). DispatchEvent notifies a snapshot of the listeners, skipping any
 * that were removed meanwhile, so listeners may add or remove listeners while an event runs.
 */
using System.Collections.Generic;

namespace ValleRia.Events {
	public class EventDispatcher : IEventDispatcher {

		public const int DefaultPriority = 0;

		private class Entry {
			public IEventReceiver Receiver;
			public int Priority;
			public volatile bool Removed;
		}

		private readonly List<Entry> m_listeners = new List<Entry>();

		public void AddListener(IEventReceiver _listener) {
			AddListener(_listener, DefaultPriority);
		}

		public void AddListener(IEventReceiver _listener, int _priority) {
			if (_listener == null) return;
			lock (m_listeners) {
				if (IndexOf(_listener) >= 0) return;
				int index = m_listeners.FindIndex(entry => entry.Priority < _priority);
				var newEntry = new Entry() { Receiver = _listener, Priority = _priority };
				if (index < 0) {
					m_listeners.Add(newEntry);
				} else {
					m_listeners.Insert(index, newEntry);
				}
			}
		}

		public void RemoveListener(IEventReceiver _listener) {
			lock (m_listeners) {
				int index = IndexOf(_listener);
				if (index >= 0) {
					m_listeners[index].Removed = true;
					m_listeners.RemoveAt(index);
				}
			}
		}

		public bool HasListener(IEventReceiver _listener) {
			lock (m_listeners) {
				return IndexOf(_listener) >= 0;
			}
		}

		public virtual void DispatchEvent(Event _event) {
			Entry[] snapshot;
			lock (m_listeners) {
				snapshot = m_listeners.ToArray();
			}
			foreach (var entry in snapshot) {
				if (!entry.Removed) {
					entry.Receiver.notify(_event);
				}
			}
		}

		private int IndexOf(IEventReceiver _listener) {
			return m_listeners.FindIndex(entry => entry.Receiver == _listener);
		}
	}
}
