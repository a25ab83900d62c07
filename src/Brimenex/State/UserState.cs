/*
 * Extends BasicState with a version number and a last-modified time, both serialized next to the
 * resources, with the time written as a UNIX timestamp. New states start at version 0 with the
 * UNIX epoch as the date. Merge keeps the larger version and the later date, and takes each of the
 * other state's resources whole.
 */
using System.Collections.Generic;

using ValleRia.Serialization;
using ValleRia.Utils.Date;


namespace Brimenex.State
{
	public class UserState : BasicState
	{
		const string DateModifiedKey = "modified";
		const string VersionKey = "version";


		System.DateTime m_dateModified;
		int m_version;

		public UserState() : base()
		{
			m_dateModified = DateUtils.getUNIXEpoch();
			m_version = 0;
		}

		public UserState(UserState _existingState) : base(_existingState)
		{
			m_dateModified = _existingState.m_dateModified;
			m_version = _existingState.m_version;
		}

		public UserState(BasicState _existingState) : base(_existingState)
		{
			m_dateModified = DateUtils.getUNIXEpoch();
			m_version = 0;
		}

		public void SetDateModified(System.DateTime _date)
		{
			m_dateModified = _date;
		}

		public void SetVersion(int _version)
		{
			m_version = _version;
		}

		/// <summary>
		/// Changes this state and returns it. For example, this at version 3 with wood 5, merged
		/// with another at version 2 with wood 1 and stone 4, gives version 3, wood 1 and stone 4;
		/// resources found only in this state are kept.
		/// </summary>
		public UserState Merge(UserState _state)
		{
			// should be a shallow merge
			m_version = this.Version  > _state.Version ? this.Version : _state.Version;
			m_dateModified = this.DateModified > _state.DateModified ? this.DateModified : _state.DateModified;

			foreach(string resource in _state.GetAllResourceNames())
			{
				RemoveResource(resource);
				AddResource(_state.GetResource(resource));
			}
			return this;
		}

		public System.DateTime DateModified
		{
			get { return m_dateModified; }
		}

		public int Version
		{
			get { return m_version; }
		}
		/// <summary>
		/// Lowercase alias of Version, read by the serialization hook below.
		/// </summary>
		public int version
		{
			get { return Version; }
		}

		/// <summary>
		/// Copies the version and date, then copies each snip as BasicState.Clone does. Because it
		/// is declared with new, a call made through a BasicState reference reaches the base Clone
		/// instead.
		/// </summary>
		public new UserState Clone()
		{
			UserState clone = new UserState();
			clone.m_version = m_version;
			clone.m_dateModified = m_dateModified;
			foreach(string resourceName in GetAllResourceNames())
			{
				clone.AddResource(new UserResourceSnip(GetResource(resourceName)));
			}
			return clone;
		}

		protected override void AddCustomSerializationData(Dictionary<string, object> _state)
		{
			_state.Add(DateModifiedKey, DateUtils.GetUNIXTimestamp(DateModified));
			_state.Add(VersionKey, version);
		}
		public override string ToString()
		{
			return string.Format("[UserState: Resources={0}, DateModified={1}, Version={2}]", base.ToString(), DateModified, Version);
		}

	}
}
