using System;
using System.Collections.Generic;
using System.Text;
using ValleRia.Utils;

namespace ValleRia.Network.Connectivity {
	/// <summary>
	/// The last status changes of a detector, oldest first, each with the UTC time it began;
	/// keeps at most MaxEntries.
	/// </summary>
	public class StatusHistory {
		public const int MaxEntries = 20;

		private List<Pair<ConnectionStatus, DateTime>> m_entries;

		public StatusHistory()
		{
			m_entries = new List<Pair<ConnectionStatus, DateTime>>();
		}

		public void Add(ConnectionStatus _status, DateTime _timeUTC)
		{
			m_entries.Add(new Pair<ConnectionStatus, DateTime>(_status, _timeUTC));
			if(m_entries.Count > MaxEntries)
			{
				m_entries.RemoveAt(0);
			}
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder("[StatusHistory:");
			foreach(Pair<ConnectionStatus, DateTime> entry in m_entries)
			{
				builder.Append(' ').Append(entry.First).Append('@').Append(entry.Second.ToString("HH:mm:ss"));
			}
			return builder.Append(']').ToString();
		}
	}
}
