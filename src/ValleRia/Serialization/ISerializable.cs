namespace ValleRia.Serialization
{
	/// <summary>
	/// An object that can describe itself as plain data (see SerializationData) for a serializer.
	/// </summary>
	public interface ISerializable
	{
		SerializationData GetSerializationData();
	}
}
