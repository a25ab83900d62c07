using ValleRia.Events;

namespace ValleRia.PersistentStorage.Events
{
	/// <summary>
	/// Dispatched by a broadcasting storage after a value was set or removed; Key is null when
	/// the whole storage was cleared.
	/// </summary>
	public class StorageChanged : Event
	{
		public const string EVENT_ID = "StorageChanged";

		private string m_key;

		public StorageChanged(string _key) : base(EVENT_ID)
		{
			m_key = _key;
		}

		public string Key
		{
			get { return m_key; }
		}

		public override string ToString()
		{
			return string.Format("[StorageChanged: Key={0}]", Key);
		}
	}
}
