using System.Collections.Generic;

using ValleRia.Serialization;


namespace Brimenex.Resources
{
	/// <summary>
	/// A resource name with an amount. It serializes as {"count": n}; the name is the key under
	/// which a collection stores it.
	/// </summary>
	public class ResourceSnip : ISerializable
	{
		const string CountKey = "count";

		string m_name;
		int m_count;


		public ResourceSnip(string _resourceName, int _count)
		{
			m_name = _resourceName;
			m_count = _count;
		}

		public string Name
		{
			get { return m_name; }
		}

		public int Count
		{
			get { return m_count; }
			set { m_count = value; }
		}

		public void AddCount(ResourceSnip _snip)
		{
			m_count += _snip.Count;
		}

		public virtual SerializationData GetSerializationData()
		{
			return new SerializationData(new Dictionary<string, object>
			{
				{CountKey, m_count}
			});
		}

		public override string ToString()
		{
			return string.Format("[ResourceSnip: Name={0}, Count={1}]", m_name, m_count);
		}
	}
}
