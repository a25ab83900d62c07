using System;
using System.Collections.Generic;

using Brimenex.State;


namespace Brimenex.Resources
{
	/// <summary>
	/// Resource amounts of a catalogue entry (a cost, a worth, a requirement). In data it is an
	/// object of resource names to counts.
	/// </summary>
	public class ResourceCollection : UserResourceCollection
	{
		public ResourceCollection()
		{
		}

		/// <summary>
		/// Builds the collection from parsed data: a map of resource names to numbers. Null gives
		/// an empty collection.
		/// </summary>
		public static ResourceCollection FromCountMap(object _data)
		{
			ResourceCollection result = new ResourceCollection();
			IDictionary<string, object> counts = _data as IDictionary<string, object>;
			if(counts != null)
			{
				foreach(KeyValuePair<string, object> entry in counts)
				{
					result.AddResourceCount(entry.Key, Convert.ToInt32(entry.Value));
				}
			}
			return result;
		}

		public IDictionary<string, object> ToCountMap()
		{
			Dictionary<string, object> counts = new Dictionary<string, object>();
			foreach(string name in GetAllResourceNames())
			{
				counts[name] = GetResource(name).Count;
			}
			return counts;
		}
	}
}
