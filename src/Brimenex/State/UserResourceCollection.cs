/*
 * Stores resource snips in a dictionary keyed by resource name and provides the counting, lookup
 * and merging behind BasicState. Adding a snip under a new name stores a fresh snip with its own
 * copy of the user data dictionary. Adding a snip under an existing name merges the counts and
 * overwrites matching user data keys. The "Has" checks treat a resource as present only when its
 * count is above zero, while GetResource returns any stored entry.
 */
using System.Collections.Generic;
using System.Linq;

using ValleRia.Serialization;
using ValleRia.Collections;

using Brimenex.Resources;


namespace Brimenex.State
{
	public class UserResourceCollection : IResourceCollection, ISerializable
	{
		Dictionary<string, UserResourceSnip> m_resources;

		public UserResourceCollection()
		{
			m_resources = new Dictionary<string, UserResourceSnip>();
		}

		/// <summary>
		/// Goes through AddResources, so every snip and its user data dictionary is copied rather
		/// than shared with the source.
		/// </summary>
		public UserResourceCollection(UserResourceCollection _collection) : this()
		{
			AddResources(_collection);
		}

		public void AddResource(UserResourceSnip _snip)
		{
			UserResourceSnip resource = GetResource(_snip.Name);
			if(resource == null)
			{
				UserResourceSnip newResource = new UserResourceSnip(_snip.Name, _snip.Count, new Dictionary<string, object>(_snip.GetUserData()));
				m_resources.Add(newResource.Name, newResource);
			}
			else
			{
				// The base snip's AddCount does the count merge. Removing and then adding each key
				// amounts to assigning it, because AddUserData writes through the indexer.
				resource.AddCount(_snip);
				//user data just gets overridden by the new value
				foreach(KeyValuePair<string, object> data in _snip.GetUserData())
				{
					if(resource.HasUserData(data.Key))
					{
						resource.RemoveUserData(data.Key);
					}
					resource.AddUserData(data.Key, data.Value);
				}
			}
		}

		public void AddResources(IResourceCollection _collection)
		{
			foreach(string resource in _collection.GetAllResourceNames())
			{
				AddResource(_collection.GetResource(resource));
			}
		}

		public bool RemoveResource(string _resourceName)
		{
			return m_resources.Remove(_resourceName);
		}

		public void RemoveAllResources()
		{
			m_resources.Clear();
		}

		/// <summary>
		/// Overwrites the count of an existing entry or creates a new one. A count of 0 therefore
		/// creates an entry that HasResource still treats as absent.
		/// </summary>
		public int SetResourceCount(string _resourceName, int _count)
		{
			UserResourceSnip resource = GetResource(_resourceName);
			if(resource != null)
			{
				resource.Count = _count;
				return _count;
			}
			UserResourceSnip newResource = new UserResourceSnip(_resourceName, _count);
			m_resources.Add(newResource.Name, newResource);
			return _count;
		}

		/// <summary>
		/// Returns the new total. For example, an existing count of 3 with _addCount -5 stores -2
		/// and keeps the entry. A missing name with _addCount 0 creates nothing and returns 0.
		/// </summary>
		public int AddResourceCount(string _resourceName, int _addCount)
		{
			UserResourceSnip resource = GetResource(_resourceName);
			if(resource != null)
			{
				resource.Count += _addCount;
				return resource.Count;
			}
			if(_addCount == 0)
			{
				return 0;
			}
			UserResourceSnip newResource = new UserResourceSnip(_resourceName, _addCount);
			m_resources.Add(newResource.Name, newResource);
			return newResource.Count;
		}

		/// <summary>
		/// This overload is chosen when the argument's static type is UserResourceCollection, and
		/// it behaves like the IResourceCollection version.
		/// </summary>
		public void AddResources(UserResourceCollection _collection)
		{
			string[] resources = _collection.GetAllResourceNames();
			foreach(string resourceName in resources)
			{
				AddResource(_collection.GetResource(resourceName));
			}
		}

		public bool IsEmpty()
		{
			return m_resources.Count == 0;
		}

		public UserResourceSnip GetResource(string _resourceName)
		{
			UserResourceSnip resource;
			if(!m_resources.TryGetValue(_resourceName, out resource))
			{
				return null;
			}
			return resource;
		}

		public bool HasResource(string _resourceName)
		{
			UserResourceSnip resource = GetResource(_resourceName);
			return resource != null && resource.Count > 0;
		}

		public bool HasAllResources(IEnumerable<string> _resourceNames)
		{
			foreach(string resource in _resourceNames)
			{
				if(!HasResource(resource))
				{
					return false;
				}
			}
			return true;
		}

		public bool HasAnyResource(IEnumerable<string> _resourceNames)
		{
			foreach(string resource in _resourceNames)
			{
				if (HasResource(resource))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Copies the keys into an array, so callers can remove or add resources while looping over
		/// the result.
		/// </summary>
		public string[] GetAllResourceNames()
		{
			return m_resources.Keys.ToArray();
		}

		public int GetResourceCount(string _resourceName)
		{
			if(HasResource(_resourceName))
			{
				return GetResource(_resourceName).Count;
			}
			return 0;
		}

		public UserResourceCollection Clone()
		{
			return new UserResourceCollection(this);
		}

		#region ISerializable implementation

		/// <summary>
		/// Hands the live dictionary to the serializer, so entries with zero or negative counts are
		/// included.
		/// </summary>
		public SerializationData GetSerializationData()
		{
			return new SerializationData(m_resources);
		}

		#endregion

		public override string ToString()
		{
			return string.Format("[UserResourceCollection Resources={0}]", m_resources.Dump());
		}

	}
}
