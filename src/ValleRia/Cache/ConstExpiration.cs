namespace ValleRia.Cache
{
	/// <summary>
	/// Gives the same verdict for every entry: true keeps entries valid for ever, false never
	/// lets one be used.
	/// </summary>
	public class ConstExpiration : IExpiration
	{
		private bool m_valid;

		public ConstExpiration(bool _valid)
		{
			m_valid = _valid;
		}

		public bool IsValid(CacheEntry _entry)
		{
			return m_valid;
		}
	}
}
