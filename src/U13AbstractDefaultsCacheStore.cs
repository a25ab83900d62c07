/*
 * Serves fixed default server responses as read-only cache entries. The indexer maps three known
 * request keys to abstract getters that subclasses supply, wraps any non-empty text in a new
 * CacheEntry under that key, and returns one shared deleted-and-invalid entry for anything else.
 * Store and Remove throw NotImplementedException, so this store can only be read.
 */
using System;
using ValleRia.Cache;

public abstract class U13AbstractDefaultsCacheStore : ICacheStore
{
    private const string StateKey = "get_game_state";
    
    private const string ResourcesKey = "get_resource_list";
    
    private const string MetricsKey = "get_user_metrics";
    
    /// <summary>
    /// A single sentinel built in the constructor and returned for every miss, so callers get an
    /// entry flagged deleted and invalid instead of null.
    /// </summary>
    private CacheEntry m_deleted;

    public U13AbstractDefaultsCacheStore()
    {
        m_deleted = new CacheEntry(string.Empty, string.Empty);
        m_deleted.IsDeleted = true;
        m_deleted.IsInvalid = true;
    }

    public void Store(CacheEntry _entry)
    {
        throw new NotImplementedException("Defaults cache store does not implement Store");
    }

    public void Remove(string _key)
    {
        throw new NotImplementedException("Defaults cache store does not implement Remove");
    }

    public CacheEntry this[string _key]
    {
        get
        {
            string text = this.GetSerializedServerResponse(_key);
            // An empty string from a subclass getter is treated the same as an unknown key.
            if (text == string.Empty)
            {
                return this.m_deleted;
            }
            return new CacheEntry(_key, text);
        }
    }

    private string GetSerializedServerResponse(string _key)
    {
        switch (_key)
        {
            case StateKey:
            {
                return this.GetStateAndEnvironment();
            }

            case ResourcesKey:
            {
                return this.GetResources();
            }

            case MetricsKey:
            {
                return this.GetGameMetrics();
            }

            default:
            {
                return string.Empty;
            }
        }
    }
    

    protected abstract string GetResources();

    protected abstract string GetStateAndEnvironment();

    protected abstract string GetGameMetrics();

}
