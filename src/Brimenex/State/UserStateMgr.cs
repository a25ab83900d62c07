using System.Collections.Generic;

using ValleRia.Events;

using Brimenex.Core;
using Brimenex.Events;
using Brimenex.Resources;


namespace Brimenex.State
{
	/// <summary>
	/// Holds what the user owns. It listens on Luminus' internal dispatcher, where each
	/// UserStateChange brings the whole state (from the server, the cache, or a transaction's
	/// result). Changes made here directly (expiring access data ...) stay in memory until the
	/// next state arrives.
	/// </summary>
	public class UserStateMgr : IResourceCollection, IEventReceiver
	{
		UserState m_state;


		public UserStateMgr()
		{
			m_state = new UserState();
		}

		/// <summary>
		/// The current state itself; rules work on a clone of it.
		/// </summary>
		public UserState GetUserState()
		{
			return m_state;
		}

		public string[] GetAllResourceNames()
		{
			return m_state.GetAllResourceNames();
		}

		public UserResourceSnip GetResource(string _resourceName)
		{
			return m_state.GetResource(_resourceName);
		}

		public bool HasResource(string _resourceName)
		{
			return m_state.HasResource(_resourceName);
		}

		public int GetResourceCount(string _resourceName)
		{
			return m_state.GetResourceCount(_resourceName);
		}

		public int AddResourceCount(string _resourceName, int _addCount)
		{
			return m_state.AddResourceCount(_resourceName, _addCount);
		}

		public bool IsEmpty()
		{
			return m_state.IsEmpty();
		}

		public void AddResource(UserResourceSnip _snip)
		{
			m_state.AddResource(_snip);
		}

		public bool AddResourceUserData(string _resourceName, string _dataKey, object _value)
		{
			return m_state.AddResourceUserData(_resourceName, _dataKey, _value);
		}

		public bool RemoveResourceUserData(string _resourceName, string _dataKey)
		{
			return m_state.RemoveResourceUserData(_resourceName, _dataKey);
		}

		/// <summary>
		/// The resources the user holds whose catalogue entry has the trait.
		/// </summary>
		public List<UserResourceSnip> GetResourcesByTraitName(string _trait)
		{
			List<UserResourceSnip> result = new List<UserResourceSnip>();
			foreach(string name in m_state.GetAllResourceNames())
			{
				GameResource resource = Luminus.Instance.ResourceMgr.GetResource(name);
				if(m_state.HasResource(name) && resource != null && resource.HasTrait(_trait))
				{
					result.Add(m_state.GetResource(name));
				}
			}
			return result;
		}

		public void notify(Event _event)
		{
			if(_event.type == "UserStateChange")
			{
				UserStateChange change = _event as UserStateChange;
				if(change.State != null)
				{
					m_state = change.State.Clone();
				}
			}
		}

		public override string ToString()
		{
			return string.Format("[UserStateMgr: {0}]", m_state);
		}
	}
}
