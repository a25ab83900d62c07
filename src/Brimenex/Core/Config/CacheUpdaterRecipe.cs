/*
 * Registers the cache_updater entry, which ComposableConfig.GetCacheUpdater reads. By default the
 * updater draws the cache coordinator, serializer and runtime environment manager from the
 * container and passes them to three writers: user state, resources and game metrics, in that
 * order. A second constructor takes a caller-supplied writer list instead.
 */
using System.Collections.Generic;
using ValleRia.Cache;
using ValleRia.Serialization;
using Brimenex.Offline.CacheUpdaters;
using Brimenex.State;

namespace Brimenex.Core.Config
{
    public class CacheUpdaterRecipe : AbstractConfigRecipe
    {
        public CacheUpdaterRecipe()
        {
            m_container["cache_updater"] = new ComposableConfigContainer.Creator((container, parameters) =>
            {
                // These as-casts give null, rather than throwing, when a key resolves to an
                // unexpected type.
                CacheCoordinator coordinator = container["cache", parameters] as CacheCoordinator;
                ISerializer serializer = container["serializer", parameters] as ISerializer;
                IRuntimeEnvMgr rteMgr = container["runtime_environment", parameters] as IRuntimeEnvMgr;


                return new CacheUpdater(new List<ICacheWriter>()
                {
                    new UserStateWriter(coordinator, serializer, rteMgr),
                    new ResourcesWriter(coordinator, serializer),
                    new GameMetricsWriter(coordinator, serializer)
                });
            });
        }

        public CacheUpdaterRecipe(List<ICacheWriter> _writers)
        {
            m_container["cache_updater"] = new ComposableConfigContainer.Creator((container, parameters) =>
            {
                return new CacheUpdater(_writers);
            });
        }
    }
}
