/*
 * Records small counters and flags in a persistent storage, each under its flag name with a
 * common prefix so that they stay apart from the storage's other keys.
 */
namespace ValleRia.PersistentStorage
{
	public class StorageFlagHelper
	{
		private const string kPrefix = "flag_";

		private IPersistentStorage m_storage;

		public StorageFlagHelper(IPersistentStorage _storage)
		{
			m_storage = _storage;
		}

		public void RecordInt(string _flag, int _value)
		{
			m_storage.Set(kPrefix + _flag, _value);
		}

		public T Get<T>(string _flag, T _default)
		{
			return m_storage.Get<T>(kPrefix + _flag, _default);
		}
	}
}
