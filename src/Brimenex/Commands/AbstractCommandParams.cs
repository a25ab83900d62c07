/*
 * Base of the parameters of a command. Its serialization data, a Dictionary<string, object>, is
 * what the online factory sends as the command's "params" and what a stored command keeps.
 */
using ValleRia.Serialization;

namespace Brimenex.Commands
{
	public abstract class AbstractCommandParams : ISerializable
	{
		public abstract SerializationData GetSerializationData();

		public override string ToString()
		{
			return string.Format("[{0}]", GetType().Name);
		}
	}
}
