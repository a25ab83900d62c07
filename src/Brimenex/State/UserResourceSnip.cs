/*
 * A resource snip that adds a string-keyed dictionary of arbitrary user data, serialized under
 * "user_data" next to the base snip's own fields. The main constructor keeps the dictionary it is
 * given instead of copying it. The copy constructor from another UserResourceSnip passes that
 * snip's dictionary along, so both snips share one dictionary, and GetUserData hands the live
 * dictionary to code in the same assembly.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Brimenex.Resources;

using ValleRia.Serialization;
using ValleRia.Collections;

namespace Brimenex.State
{

	public class UserResourceSnip : ResourceSnip
	{
		const string UserDataKey = "user_data";

		Dictionary<string, object> m_userData;


		public UserResourceSnip(string _resourceName, int _count) : this(_resourceName, _count, new Dictionary<string, object>())
		{}

		public UserResourceSnip(UserResourceSnip _resource) : this(_resource.Name, _resource.Count, _resource.GetUserData())
		{}

		/// <summary>
		/// Converting from a plain ResourceSnip starts with empty user data.
		/// </summary>
		public UserResourceSnip(ResourceSnip _resource) : this(_resource.Name, _resource.Count)
		{}

		public UserResourceSnip(string _resourceName, int _count, string _dataKey, object _dataValue) : this(_resourceName, _count, new Dictionary<string, object>()
		{
			{_dataKey, _dataValue}
		})
		{

		}

		public UserResourceSnip(string _resourceName, int _count, Dictionary<string, object> _userData) : base(_resourceName, _count)
		{
			m_userData = _userData;
		}

		public void AddUserData(string _key, object _value)
		{
			// Writes through the indexer, so an existing key is overwritten instead of throwing.
			m_userData[_key] = _value;
		}

		public bool RemoveUserData(string _key)
		{
			return m_userData.Remove(_key);
		}

		public object GetUserData(string _dataKey)
		{
			object data;
			if(!m_userData.TryGetValue(_dataKey, out data))
			{
				return null;
			}
			return data;
		}

		public bool HasUserData(string _dataKey)
		{
			return m_userData.ContainsKey(_dataKey);
		}

		public IEnumerable<string> GetUserDataKeys()
		{
			return m_userData.Keys.AsEnumerable();
		}

		internal Dictionary<string, object> GetUserData()
		{
			return m_userData;
		}

		public override SerializationData GetSerializationData()
		{
			// Expects the base serialization to return an IDictionary and adds the user data to it
			// in place.
			IDictionary snipData = base.GetSerializationData().Data as IDictionary;
			snipData.Add(UserDataKey, m_userData);
			return new SerializationData(snipData);
		}

		public override string ToString()
		{
			return string.Format("[UserResourceSnip Resources: {0}, UserData:{1}]", base.ToString(), m_userData.Dump());
		}

	}
}
