/*
 * Passes every call on to the storage it decorates and, after each Set, Remove or Clear,
 * dispatches a StorageChanged event naming the key, so listeners can follow stored values.
 */
using System;
using System.Collections.Generic;
using ValleRia.Events;
using ValleRia.PersistentStorage.Events;

namespace ValleRia.PersistentStorage
{
	public class BroadcastingStorageDecorator : EventDispatcher, IBroadcastingPersistentStorage
	{
		private IPersistentStorage m_storage;

		public BroadcastingStorageDecorator(IPersistentStorage _storage)
		{
			m_storage = _storage;
		}

		public T Get<T>(string _key)
		{
			// Reads pass straight through and dispatch nothing; only writes produce events.
			return m_storage.Get<T>(_key);
		}

		public T Get<T>(string _key, T _default)
		{
			return m_storage.Get<T>(_key, _default);
		}

		public bool Exists(string _key)
		{
			return m_storage.Exists(_key);
		}

		public IEnumerable<string> AllKeys
		{
			get { return m_storage.AllKeys; }
		}

		public void Set(string _key, string _val)
		{
			// The store is written before the event, so a listener that reads the key back sees
			// the new value; if the store throws, no event goes out.
			m_storage.Set(_key, _val);
			Changed(_key);
		}

		public void Set(string _key, int _val)
		{
			m_storage.Set(_key, _val);
			Changed(_key);
		}

		public void Set(string _key, float _val)
		{
			m_storage.Set(_key, _val);
			Changed(_key);
		}

		public void Set(string _key, uint _val)
		{
			m_storage.Set(_key, _val);
			Changed(_key);
		}

		public void Set(string _key, long _val)
		{
			m_storage.Set(_key, _val);
			Changed(_key);
		}

		public void Set(string _key, byte[] _val)
		{
			m_storage.Set(_key, _val);
			Changed(_key);
		}

		public void Set(string _key, DateTime _val)
		{
			m_storage.Set(_key, _val);
			Changed(_key);
		}

		public void Remove(string _key)
		{
			// The event is dispatched even when the key was not stored, as Exists is not checked
			// first.
			m_storage.Remove(_key);
			Changed(_key);
		}

		public void Clear()
		{
			m_storage.Clear();
			// Clear names no single key, so the event carries null.
			Changed(null);
		}

		private void Changed(string _key)
		{
			// One event per call, so a Clear yields a single event however many keys it removed.
			DispatchEvent(new StorageChanged(_key));
		}
	}
}
