using System.Collections.Generic;

namespace ValleRia.PersistentStorage
{
	/// <summary>
	/// Read access to typed values stored by key.
	/// </summary>
	public interface IReadOnlyPersistentStorage
	{
		/// <summary>
		/// Gets the value stored under the key; throws KeyNotFoundException when there is none.
		/// </summary>
		T Get<T>(string _key);

		/// <summary>
		/// Gets the value stored under the key, or the default when there is none.
		/// </summary>
		T Get<T>(string _key, T _default);

		bool Exists(string _key);

		IEnumerable<string> AllKeys { get; }
	}
}
