namespace ValleRia.Serialization
{
	/// <summary>
	/// Turns plain data (see SerializationData) and ISerializable objects into text and back.
	/// Deserialize gives plain data: IDictionary&lt;string, object&gt;, IList&lt;object&gt;, string,
	/// long or double, bool and null.
	/// </summary>
	public interface ISerializer
	{
		string Serialize(object _obj);

		object Deserialize(string _text);
	}
}
