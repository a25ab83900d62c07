/*
 * Server response holding a list of game resources, serialized under "resources" on top of the
 * base response's data. The list passed in is kept by reference, so AddResource also changes the
 * caller's list.
 */
using System.Collections;
using System.Collections.Generic;

using ValleRia.Serialization;

using Brimenex.Resources;


namespace Brimenex.Servercomm
{
	public class ServerResponseResources : ServerResponseBasic
	{

		List<GameResource> m_resources;


		public ServerResponseResources(ServerResponseStatus _status, List<GameResource> _resources) : base(_status)
		{
			m_resources = _resources;
		}

		public void AddResource(GameResource _resource)
		{
			m_resources.Add(_resource);
		}

		public List<GameResource> Resources
		{
			get { return m_resources; }
		}

		public override SerializationData GetSerializationData()
		{
			// Uses the non-generic IDictionary, so the base data only needs to implement
			// IDictionary.
			IDictionary data = base.GetSerializationData().Data as IDictionary;
			data.Add("resources", m_resources);
			return new SerializationData(data);
		}
	}
}
