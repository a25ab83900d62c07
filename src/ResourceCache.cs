/*
 * Caches Unity assets loaded from Resources under caller-chosen string IDs, keeping for each ID
 * the object, the path it came from and a reference count. Loaders look up the ID first and only
 * go to disk on a miss. UnloadResource decrements the count and, once it reaches zero, unloads the
 * asset and forgets the ID. The dictionaries are static, so an ID names one asset for every caller
 * until it is unloaded.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public static class ResourceCache {
	/// <summary>
	/// All three maps share the same keys; AddResource writes objects and paths together, while a
	/// count entry stays behind (at 0) after RemoveResource.
	/// </summary>
	private static Dictionary<string, Object> s_resources = new Dictionary<string, Object>();
	private static Dictionary<string, string> s_resourcePaths = new Dictionary<string, string>();
	private static Dictionary<string, int> s_refCounts = new Dictionary<string, int>();

	// CONVENIENCE FUNCTIONS:

	public static GameObject LoadPrefab(string _id, string _file) {
		// Paths are relative to a Resources folder, so a file of Board loads Prefabs/Board and
		// records that full string as the path.
		return LoadResource<GameObject>(_id, "Prefabs/" + _file);
	}

	public static GameObject LoadAtlas(string _id, string _file) {
		return LoadResource<GameObject>(_id, _file);
	}

	public static Material LoadMaterial(string _id, string _file) {
		return LoadResource<Material>(_id, _file);
	}

	// MAIN LOAD/UNLOAD FUNCTIONS:

	public static T LoadResource<T>(string _id, string _file) where T : Object {
		T res = GetResource<T>(_id);

		// If not found, load from disk:
		if (res != null) {
			return res;
		}

		SWLogger.Debug("<color=black>ResourceCache:</color> resource <color=red>" + _id + "</color> not found, will <color=white>Load</color> from disk: <color=orange>" + _file + "</color>");
		res = Resources.Load<T>(_file);

		// Failed loads are not cached, so the caller gets null and the next call for this ID tries
		// the disk again.
		if (res != null) {
			AddResource(_id, res, _file);
			IncreaseRefCount(_id);
		} else {
			SWLogger.Error("Resource could not preloaded: " + _id + ", in: " + _file);
		}

		return res;
	}

	// Assumption is that sounds don't repeat, and thus a sound clip resource is "used up" by playing it.
	// Ref counting is thus pretty useless and perhaps confusing, but implemented mostly to be consistent.
	public static AudioClip LoadAudio(string _id, string _file) {
		// Unlike LoadResource this skips the cache lookup: each call reloads, overwrites the entry
		// and adds one to the count, and the stored path omits the Sounds/ prefix.
		AudioClip clip = Resources.Load<AudioClip>("Sounds/" + _file);
		AddResource(_id, clip, _file);
		IncreaseRefCount(_id);
		return clip;
	}

	public static void UnloadResource(string _id) {
		int refCount = DecreaseRefCount(_id);

		// Only a count of zero releases the asset; higher counts just record the decrement.
		if (refCount == 0) {
			RemoveResource(_id);
		}
	}

	// Convenience getters:

	public static GameObject GetGameObj(string _id) {
		return GetResource<GameObject>(_id);
	}

	public static Material GetMaterial(string _id) {
		return GetResource<Material>(_id);
	}

	public static AudioClip GetAudioSource(string _id) {
		return GetResource<AudioClip>(_id);
	}

	public static Object GetResource(string _id) {
		return GetResource<Object>(_id);
	}

	public static T GetResource<T>(string _id) where T : Object {
		Object obj = null;

		if (s_resources.TryGetValue(_id, out obj)) {
			// The explicit cast throws InvalidCastException if the cached object is not a T, for
			// example GetMaterial on an ID holding a prefab.
			return (T)obj;
		}

		return null;
	}

	// Check if resource with an ID is preloaded and where it's from
	public static ResourceCacheState HasResource(string _id, string _file) {
		if (GetResource(_id) == null) {
			return ResourceCacheState.ResourceDoesNotExist;
		} else {
			// The stored path for LoadPrefab includes the Prefabs/ prefix, so pass Prefabs/Board
			// rather than Board to get ResourceExists.
			if (GetResourcePath(_id) == _file) {
				return ResourceCacheState.ResourceExists;
			} else {
				return ResourceCacheState.IDExistsWithDifferentResource;
			}
		}
	}

	// Quickly check if a resource with an ID exists
	public static bool HasResource(string _id) {
		return GetResource(_id) != null;
	}

	// Dump debug string to log showing current cache state
	public static string Dump() {
		StringBuilder log = new StringBuilder();
		log.AppendLine("## ResourceCache ##");

		foreach (KeyValuePair<string, Object> keyVal in s_resources) {
			// Indexing the path and count maps directly relies on every cached ID having both,
			// which each load method sets together.
			log.AppendFormat(" - [{0}] (at {1}): {2} --> {3}\n", keyVal.Key, s_resourcePaths[keyVal.Key], s_refCounts[keyVal.Key], keyVal.Value);
		}

		log.AppendLine("");
		return log.ToString();
	}

	// PRIVATE ACCESSORS:

	private static string GetResourcePath(string _id) {
		string ret = null;
		s_resourcePaths.TryGetValue(_id, out ret);
		return ret;
	}

	private static int GetRefCount(string _id) {
		int count = 0;

		if (s_refCounts.TryGetValue(_id, out count)) {
			return count;
		}

		return 0;
	}

	// PRIVATE METHODS:

	private static void AddResource(string _id, Object _resource, string _filename) {
		s_resources[_id] = _resource;
		s_resourcePaths[_id] = _filename;
	}

	private static void RemoveResource(string _id) {
		string path = "";

		if (!s_resourcePaths.TryGetValue(_id, out path)) {
			path = "";
		}

		SWLogger.Debug("<color=black>ResourceCache:</color> no references left, will <color=white>Unload</color> resource: <color=red>" + _id + "</color> from: <color=orange>" + path + "</color>");
		Resources.UnloadAsset(GetResource(_id));
		s_resources.Remove(_id);
		s_resourcePaths.Remove(_id);
	}

	private static int IncreaseRefCount(string _id) {
		return (s_refCounts[_id] = GetRefCount(_id) + 1);
	}

	private static int DecreaseRefCount(string _id) {
		// A missing ID reads as 0, so the decrement gives -1, which is clamped to 0; the count
		// never goes negative, and UnloadResource then treats the ID as having no references left.
		int refCount = GetRefCount(_id) - 1;

		if (refCount <= 0) {
			refCount = 0;
		}

		s_refCounts[_id] = refCount;
		return refCount;
	}
}
