namespace ValleRia.IO
{
	/// <summary>
	/// Path provider for a path that never changes.
	/// </summary>
	public class FixedPathProvider : IPathProvider
	{
		private string m_path;

		public FixedPathProvider(string _path)
		{
			m_path = _path;
		}

		public string Path
		{
			get { return m_path; }
		}

		public override string ToString()
		{
			return string.Format("[FixedPathProvider: Path={0}]", m_path);
		}
	}
}
