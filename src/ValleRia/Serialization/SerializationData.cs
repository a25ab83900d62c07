namespace ValleRia.Serialization
{
	/// <summary>
	/// The plain-data form of an ISerializable: a dictionary with string keys, a list, a string,
	/// a number, a bool, null, or another ISerializable, nested as deep as needed.
	/// </summary>
	public class SerializationData
	{
		private object m_data;

		public SerializationData(object _data)
		{
			m_data = _data;
		}

		public object Data
		{
			get { return m_data; }
		}

		public override string ToString()
		{
			return string.Format("[SerializationData: Data={0}]", m_data);
		}
	}
}
