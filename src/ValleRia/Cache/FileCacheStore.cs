/*
 * Keeps each entry in a file named after its key in the store's folder, the file's write time
 * being the entry's time. The folder can be changed (see DynamicFileCacheStore); it is created
 * on the first write.
 */
using System.IO;
using ValleRia.IO;

namespace ValleRia.Cache
{
	public class FileCacheStore : ICacheStore
	{
		public FileCacheStore(string _path)
		{
			Path = _path;
		}

		public string Path { get; set; }

		public void Store(CacheEntry _entry)
		{
			Directory.CreateDirectory(Path);
			string file = GetFile(_entry.Key);
			System.IO.File.WriteAllText(file, _entry.Value);
			System.IO.File.SetLastWriteTimeUtc(file, _entry.TimestampUTC);
		}

		public void Remove(string _key)
		{
			string file = GetFile(_key);
			if (System.IO.File.Exists(file))
			{
				System.IO.File.Delete(file);
			}
		}

		public CacheEntry this[string _key]
		{
			get
			{
				string file = GetFile(_key);
				if (!System.IO.File.Exists(file))
				{
					return CacheEntry.CreateMissing(_key);
				}
				return new CacheEntry(_key, System.IO.File.ReadAllText(file), System.IO.File.GetLastWriteTimeUtc(file));
			}
		}

		private string GetFile(string _key)
		{
			return PathUtils.Combine(Path, PathUtils.ToFileName(_key));
		}

		public override string ToString()
		{
			return string.Format("[FileCacheStore: Path={0}]", Path);
		}
	}
}
