using System;

namespace ValleRia.Cache
{
	/// <summary>
	/// Collects the parts of a CacheCoordinator and builds it. The cache store is required; the
	/// defaults store is optional; missing expiration choosers mean no expiration and a missing
	/// state an empty MapState.
	/// </summary>
	public class CacheCoordinatorBuilder
	{
		public ICacheStore CacheStore { get; set; }

		public ICacheStore DefaultsCacheStore { get; set; }

		public IExpirationPolicyChooser ExpirationPolicyChooser { get; set; }

		public IExpirationPolicyChooser DefaultsExpirationPolicyChooser { get; set; }

		public ICacheState CacheState { get; set; }

		public CacheCoordinator CacheCoordinator
		{
			get
			{
				if (CacheStore == null)
				{
					throw new InvalidOperationException("A cache coordinator needs a cache store.");
				}
				return new CacheCoordinator(
					CacheStore,
					DefaultsCacheStore,
					ExpirationPolicyChooser ?? new NoExpirationPolicyChooser(),
					DefaultsExpirationPolicyChooser ?? new NoExpirationPolicyChooser(),
					CacheState ?? new MapState());
			}
		}
	}
}
