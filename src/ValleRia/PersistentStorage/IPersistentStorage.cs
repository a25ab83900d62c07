using System;

namespace ValleRia.PersistentStorage
{
	/// <summary>
	/// Typed key/value storage that outlives the application session. A value is read back with
	/// the type it was written with.
	/// </summary>
	public interface IPersistentStorage : IReadOnlyPersistentStorage
	{
		void Set(string _key, string _val);

		void Set(string _key, int _val);

		void Set(string _key, float _val);

		void Set(string _key, uint _val);

		void Set(string _key, long _val);

		void Set(string _key, byte[] _val);

		void Set(string _key, DateTime _val);

		void Remove(string _key);

		void Clear();
	}
}
