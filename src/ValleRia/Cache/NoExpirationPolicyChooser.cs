/*
 * Hands every cache state one shared ConstExpiration(true), so any entry stays valid whatever its
 * age.
 */
namespace ValleRia.Cache
{
	/// <summary>
	/// Entries never expire.
	/// </summary>
	public class NoExpirationPolicyChooser : IExpirationPolicyChooser
	{
		private static readonly IExpiration s_never = new ConstExpiration(true);

		public IExpiration GetExpiration(ICacheState _state)
		{
			return s_never;
		}
	}
}
