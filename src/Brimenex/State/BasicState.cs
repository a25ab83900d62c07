/*
 * Holds a set of resources in a UserResourceCollection and implements IResourceCollection, mostly
 * by forwarding each call to that collection. On top of this it adds helpers that read or change
 * per-resource user data, but only when the resource is present with a positive count.
 * Serialization puts the collection's data under the "state" key and then lets subclasses add
 * their own entries to the same dictionary.
 */
using System.Collections;
using System.Collections.Generic;

using ValleRia.Serialization;

using Brimenex.Resources;


namespace Brimenex.State
{
	public class BasicState : IResourceCollection, ISerializable
	{
		/// <summary>
		/// Key for the collection's serialized data. Subclasses add further keys through
		/// AddCustomSerializationData.
		/// </summary>
		protected const string StateKey = "state";

		UserResourceCollection m_collection;


		public BasicState()
		{
			m_collection = new UserResourceCollection();
		}

		/// <summary>
		/// Clones the other state's collection, so the copy gets its own snips and user data
		/// dictionaries, although the user data values themselves are shared. A null source gives
		/// an empty state.
		/// </summary>
		public BasicState(BasicState _existingState)
		{
			if(_existingState != null)
			{
				m_collection = _existingState.m_collection.Clone();
			}
			else
			{
				m_collection = new UserResourceCollection();
			}
		}

		public void AddResource(UserResourceSnip _snip)
		{
			m_collection.AddResource(_snip);
		}

		/// <summary>
		/// Goes through AddResource, so a name that is already present is merged with the new snip
		/// rather than replaced.
		/// </summary>
		public void AddResources(IResourceCollection _collection)
		{
			foreach(string resource in _collection.GetAllResourceNames())
			{
				AddResource(_collection.GetResource(resource));
			}
		}

		public int SetResourceCount(string _resourceName, int _count)
		{
			return m_collection.SetResourceCount(_resourceName, _count);
		}

		public int AddResourceCount(string _resourceName, int _addCount)
		{
			return m_collection.AddResourceCount(_resourceName, _addCount);
		}

		public bool RemoveResource(string _resourceName)
		{
			return m_collection.RemoveResource(_resourceName);
		}

		public void RemoveAllResources()
		{
			m_collection.RemoveAllResources();
		}

		public string[] GetResourceNames()
		{
			return m_collection.GetAllResourceNames();
		}

		public UserResourceSnip GetResource(string _resourceName)
		{
			return m_collection.GetResource(_resourceName);
		}

		public bool HasResource(string _resourceName)
		{
			return m_collection.HasResource(_resourceName);
		}

		public bool HasAllResources(IEnumerable<string> _resourceNames)
		{
			return m_collection.HasAllResources(_resourceNames);
		}
		
		public bool HasAnyResource(IEnumerable<string> _resourceNames)
		{
			return m_collection.HasAnyResource(_resourceNames);
		}

		/// <summary>
		/// HasResource requires a count above zero. A resource stored with count 0 or -2 reports 0
		/// here, even though GetResource still returns its entry.
		/// </summary>
		public int GetResourceCount(string _resourceName)
		{
			if(HasResource(_resourceName))
			{
				return m_collection.GetResource(_resourceName).Count;
			}
			return 0;
		}
		
		public bool IsEmpty()
		{
			return m_collection.IsEmpty();
		}
        
		/// <summary>
		/// Like the other user data helpers below, this acts only when HasResource is true. For a
		/// missing or non-positive resource it changes nothing and returns false, or null in the
		/// case of the getter.
		/// </summary>
		public bool AddResourceUserData(string _resourceName, string _dataKey, object _value)
		{
			if(HasResource(_resourceName))
			{
				UserResourceSnip snip = m_collection.GetResource(_resourceName);
				snip.AddUserData(_dataKey, _value);
				return true;
			}
			return false;
		}

		public bool RemoveResourceUserData(string _resourceName, string _dataKey)
		{
			if(HasResource(_resourceName))
			{
				UserResourceSnip snip = m_collection.GetResource(_resourceName);
				return snip.RemoveUserData(_dataKey);
			}
			return false;
		}

		public object GetResourceUserData(string _resourceName, string _dataKey)
		{
			if(HasResource(_resourceName))
			{
				UserResourceSnip snip = m_collection.GetResource(_resourceName);
				return snip.GetUserData(_dataKey);
			}
			return null;
		}

		public bool HasResourceUserData(string _resourceName, string _dataKey)
		{
			if(HasResource(_resourceName))
			{
				UserResourceSnip snip = m_collection.GetResource(_resourceName);
				// A null key returns false before reaching the dictionary, because
				// Dictionary.ContainsKey throws on null.
				return _dataKey != null && snip.HasUserData(_dataKey);
			}
			return false;
		}

		public string[] GetAllResourceNames()
		{
			return m_collection.GetAllResourceNames();
		}

		/// <summary>
		/// The UserResourceSnip copy passed to AddResource shares the source's user data
		/// dictionary. AddResource then copies that dictionary again for a new name, so the clone
		/// ends up with separate dictionaries.
		/// </summary>
		public virtual BasicState Clone()
		{
			BasicState clone = new BasicState();
			foreach(string resourceName in GetAllResourceNames())
			{
				clone.AddResource(new UserResourceSnip(GetResource(resourceName)));
			}
			return clone;
		}

		/// <summary>
		/// Hook called by GetSerializationData after the "state" entry is added. Overrides append
		/// keys to the same dictionary and cannot reuse "state", because Dictionary.Add throws on a
		/// duplicate key.
		/// </summary>
		protected virtual void AddCustomSerializationData(Dictionary<string, object> _state)
		{
			//for override
		}

		public SerializationData GetSerializationData()
		{
			Dictionary<string, object> additionalDataToSerialize = new Dictionary<string, object>();
			additionalDataToSerialize.Add(StateKey, m_collection.GetSerializationData().Data);
			AddCustomSerializationData(additionalDataToSerialize);
			return new SerializationData(additionalDataToSerialize);
		}
		public override string ToString()
		{
			return string.Format ("[BasicState Resources={0}]", m_collection);
		}


	}
}
