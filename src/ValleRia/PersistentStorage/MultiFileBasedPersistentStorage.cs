/*
 * Keeps each value in a file of its own under the folder the path provider names, the file
 * named after the key. Values are stored as invariant text: numbers in decimal, byte arrays in
 * Base64 and DateTime as a Unix timestamp; a value is read back with the type it was written
 * with. The folder is created on the first write, and the keys are the names of its files.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ValleRia.IO;
using ValleRia.Utils.Date;
using File = ValleRia.StlAbstraction.File;
using Directory = ValleRia.StlAbstraction.Directory;

namespace ValleRia.PersistentStorage
{
	public class MultiFileBasedPersistentStorage : IPersistentStorage
	{
		private IPathProvider m_pathProvider;

		public MultiFileBasedPersistentStorage(IPathProvider _pathProvider)
		{
			m_pathProvider = _pathProvider;
		}

		public T Get<T>(string _key)
		{
			if (!Exists(_key))
			{
				throw new KeyNotFoundException(_key);
			}
			return Parse<T>(File.ReadAllText(GetPath(_key)));
		}

		public T Get<T>(string _key, T _default)
		{
			string path = GetPath(_key);
			return File.Exists(path) ? Parse<T>(File.ReadAllText(path)) : _default;
		}

		public bool Exists(string _key)
		{
			return File.Exists(GetPath(_key));
		}

		public IEnumerable<string> AllKeys
		{
			get
			{
				if (!Directory.Exists(m_pathProvider.Path))
				{
					return new List<string>();
				}
				return Directory.GetFiles(m_pathProvider.Path).Select(x => PathUtils.FromFileName(System.IO.Path.GetFileName(x))).ToList();
			}
		}

		public void Set(string _key, string _val)
		{
			Write(_key, _val);
		}

		public void Set(string _key, int _val)
		{
			Write(_key, _val.ToString(CultureInfo.InvariantCulture));
		}

		public void Set(string _key, float _val)
		{
			Write(_key, _val.ToString("R", CultureInfo.InvariantCulture));
		}

		public void Set(string _key, uint _val)
		{
			Write(_key, _val.ToString(CultureInfo.InvariantCulture));
		}

		public void Set(string _key, long _val)
		{
			Write(_key, _val.ToString(CultureInfo.InvariantCulture));
		}

		public void Set(string _key, byte[] _val)
		{
			Write(_key, Convert.ToBase64String(_val));
		}

		public void Set(string _key, DateTime _val)
		{
			Set(_key, DateUtils.GetUNIXTimestamp(_val));
		}

		public void Remove(string _key)
		{
			if (Exists(_key))
			{
				File.Delete(GetPath(_key));
			}
		}

		public void Clear()
		{
			foreach (string key in AllKeys)
			{
				Remove(key);
			}
		}

		private void Write(string _key, string _text)
		{
			if (!Directory.Exists(m_pathProvider.Path))
			{
				Directory.CreateDirectory(m_pathProvider.Path);
			}
			File.WriteAllText(GetPath(_key), _text);
		}

		private T Parse<T>(string _text)
		{
			object val;
			if (typeof(T) == typeof(string))
				val = _text;
			else if (typeof(T) == typeof(int))
				val = int.Parse(_text, CultureInfo.InvariantCulture);
			else if (typeof(T) == typeof(float))
				val = float.Parse(_text, CultureInfo.InvariantCulture);
			else if (typeof(T) == typeof(uint))
				val = uint.Parse(_text, CultureInfo.InvariantCulture);
			else if (typeof(T) == typeof(long))
				val = long.Parse(_text, CultureInfo.InvariantCulture);
			else if (typeof(T) == typeof(byte[]))
				val = Convert.FromBase64String(_text);
			else if (typeof(T) == typeof(DateTime))
				val = DateUtils.dateFromUNIXTimestamp(long.Parse(_text, CultureInfo.InvariantCulture));
			else
				throw new NotSupportedException("Type " + typeof(T) + " not supported");
			return (T)val;
		}

		private string GetPath(string _key)
		{
			return PathUtils.Combine(m_pathProvider.Path, PathUtils.ToFileName(_key));
		}
	}
}
