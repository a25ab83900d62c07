/*
 * Registers the cache coordinator together with the parts it is built from: a main store, a
 * defaults store, two expiration policy choosers and a cache state. The coordinator is assembled
 * lazily by BuildCache, which reads each part back from the container by key. Because of that,
 * another recipe composed later can replace any one part under the same key.
 */
using System;
using ValleRia.Application;
using ValleRia.Cache;
using ValleRia.IO;

namespace Brimenex.Core.Config
{
    public class CacheRecipe : AbstractConfigRecipe
    {
        public const string CacheKey = "cache";
        public const string DefaultCacheStoreKey = "default_cache_store";
        public const string DefaultExpirationPolicyChooserKey = "default_expiration_policy_chooser";
        
        public const string CacheStoreKey = "cache_store";
        public const string ExpirationPolicyChooserKey = "expiration_policy_chooser";
        

        public const string CacheStateKey = "cache_state";

        /// <summary>
        /// Passing nulls makes the longer constructor register its own file store and no-expiration
        /// chooser for the defaults.
        /// </summary>
        public CacheRecipe(string _writablePath, IHistoricalVersionProvider _versionProvider) : this(_writablePath, _versionProvider, null, null)
        { }
        
        public CacheRecipe(string _writablePath, IHistoricalVersionProvider _versionProvider, ICacheStore _default, IExpirationPolicyChooser _defaultExpiration)
        {
            // A caller-supplied defaults store or chooser is stored as a ready object; the
            // fallbacks further down are stored only when these arguments are null.
            if (_default != null)
            {
                m_container[DefaultCacheStoreKey] = _default;
            }

            if (_defaultExpiration != null)
            {
                m_container[DefaultExpirationPolicyChooserKey] = _defaultExpiration;
            }
            
            m_container[CacheKey] = new ComposableConfigContainer.Creator(BuildCache);
            // The main store lives in the "cache/cache" directory under the profile path; the
            // defaults store below lives in "cache/defaults".
            m_container[CacheStoreKey] = CreateFileCacheStore(_writablePath, CacheKey, CacheKey);
            if (_default == null)
            {
                m_container[DefaultCacheStoreKey] = CreateFileCacheStore(_writablePath, CacheKey, "defaults");
            }
            if (_defaultExpiration == null)
            {
                m_container[DefaultExpirationPolicyChooserKey] = new NoExpirationPolicyChooser();
            }
            // The main chooser always returns one KeyBasedExpiration, which is built from a
            // constant expiration, the "get_resource_list" key and an expiration tied to the app
            // version reported by _versionProvider.
            m_container[ExpirationPolicyChooserKey] = new ConstExpirationPolicyChooser(new KeyBasedExpiration(new ConstExpiration(true), "get_resource_list", new NewAppVersionExpiration(_versionProvider)));
            // The container caches a Creator's result after the first lookup, so one MapState is
            // shared by every resolution of cache_state in that container.
            m_container[CacheStateKey] = new ComposableConfigContainer.Creator((IComposableConfigContainer c, ConfigParameters p) => { return new MapState();});

        }

        /// <summary>
        /// Reads all five parts at build time; any part that is missing or of the wrong type
        /// reaches the builder as null through the as-casts.
        /// </summary>
        protected object BuildCache(IComposableConfigContainer _container, ConfigParameters _parameters)
        {
            CacheCoordinatorBuilder _builder = new CacheCoordinatorBuilder();
            _builder.DefaultsExpirationPolicyChooser = _container[DefaultExpirationPolicyChooserKey] as IExpirationPolicyChooser;
            _builder.ExpirationPolicyChooser = _container[ExpirationPolicyChooserKey] as IExpirationPolicyChooser;
            _builder.CacheStore = _container[CacheStoreKey] as ICacheStore;
            _builder.DefaultsCacheStore = _container[DefaultCacheStoreKey] as ICacheStore;
            _builder.CacheState = _container[CacheStateKey] as ICacheState;
            return _builder.CacheCoordinator;
        }
        
        public ComposableConfigContainer.Creator CreateFileCacheStore(string _basePath, string _cachePath, string _cacheDirectory)
        {
            return new ComposableConfigContainer.Creator((IComposableConfigContainer _container, ConfigParameters _parameters) =>
            {
                // The path is resolved only when the store is first requested. It also needs a
                // dependable_user_token entry holding an IUserTokenProvider, which the
                // TokenBasedPathProvider uses alongside the path.
                string path = PathUtils.Combine(Paths.GetProfilePath(_basePath), _cachePath, _cacheDirectory);
                var resolver = new TokenBasedPathProvider(path, _container["dependable_user_token"] as IUserTokenProvider);
                return new DynamicFileCacheStore(new FileCacheStore(resolver.Path), resolver);
            });
        }
        

        /// <summary>
        /// Builds a chooser that maps the empty condition set to a fixed duration, e.g. a TimeSpan
        /// of one hour gives entries a one-hour life under those conditions.
        /// </summary>
        public ComposableConfigContainer.Creator CreateExpirationPolicyChooser(TimeSpan _span)
        {
            return new ComposableConfigContainer.Creator((IComposableConfigContainer _container, ConfigParameters _parameters) =>
            {
                var chooser = new StatemapExpirationPolicyChooser();
                chooser.AddConditions(StatemapExpirationPolicyChooser.EmptyConditions, new DurationExpiration(_span));
                return chooser;
            });
        }
    }
}
