using System;
using System.Threading;

namespace ValleRia.Events {
	public static class DispatchHelper<T> where T : Event {

		/// <summary>
		/// Listens for the next event of class T on the dispatcher: the listener is removed
		/// before the callback runs. The returned receiver can be removed to cancel the wait.
		/// </summary>
		public static EventReceiver<T> ListenOnce(IEventDispatcher _dispatcher, EventReceiverCallback<T> _callback) {
			EventReceiver<T> receiver = null;
			receiver = new EventReceiver<T>(delegate(T _event) {
				_dispatcher.RemoveListener(receiver);
				_callback(_event);
			});
			_dispatcher.AddListener(receiver);
			return receiver;
		}

		/// <summary>
		/// Blocks the calling thread, holding _lock, while _waitWhile() is true, until an event of
		/// class T for which _until(ev) is true arrives (or a pulse on _lock finds _waitWhile()
		/// false). The event comes from another thread; the lock is released while waiting.
		/// </summary>
		public static void WaitForEventWithLock(IEventDispatcher _dispatcher, object _lock, Func<bool> _waitWhile, Func<T, bool> _until) {
			lock (_lock) {
				if (!_waitWhile()) {
					return;
				}

				bool arrived = false;
				EventReceiver<T> receiver = null;
				receiver = new EventReceiver<T>(delegate(T _event) {
					if (!_until(_event)) return;
					_dispatcher.RemoveListener(receiver);
					lock (_lock) {
						arrived = true;
						Monitor.PulseAll(_lock);
					}
				});
				_dispatcher.AddListener(receiver);

				while (!arrived && _waitWhile()) {
					Monitor.Wait(_lock);
				}
				_dispatcher.RemoveListener(receiver);
			}
		}
	}
}
