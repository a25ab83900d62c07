namespace ValleRia.Cache
{
	/// <summary>
	/// Applies one expiration whatever the cache state.
	/// </summary>
	public class ConstExpirationPolicyChooser : IExpirationPolicyChooser
	{
		private IExpiration m_expiration;

		public ConstExpirationPolicyChooser(IExpiration _expiration)
		{
			m_expiration = _expiration;
		}

		public IExpiration GetExpiration(ICacheState _state)
		{
			return m_expiration;
		}
	}
}
