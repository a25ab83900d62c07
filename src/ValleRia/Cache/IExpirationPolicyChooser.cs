namespace ValleRia.Cache
{
	/// <summary>
	/// Chooses the expiration that applies to a cache in its current state.
	/// </summary>
	public interface IExpirationPolicyChooser
	{
		IExpiration GetExpiration(ICacheState _state);
	}
}
