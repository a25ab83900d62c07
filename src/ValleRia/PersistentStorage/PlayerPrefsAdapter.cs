/*
 * Stores typed values in Unity's PlayerPrefs, encoding types PlayerPrefs lacks as strings: uint
 * and long as base-10 text, byte arrays as Base64, and DateTime as a Unix timestamp written
 * through the long path. Reads check the key with HasKey, then UnsafeGet decodes by the requested
 * type, so a value must be read back with the type it was written with. PlayerPrefs cannot list
 * its keys, so AllKeys always throws.
 */
using System;
using System.Collections.Generic;
using ValleRia.Utils.Date;

namespace ValleRia.PersistentStorage
{
	/// <summary>
	/// Adapter of the Unity's <see href="https://docs.unity3d.com/ScriptReference/PlayerPrefs.html">PlayerPrefs</see>.
	/// This class also implements <see cref="IReadOnlyPersistentStorage"/>.
	/// </summary>
	public class PlayerPrefsAdapter : IPersistentStorage, IReadOnlyPersistentStorage
	{
		public PlayerPrefsAdapter() : base()
		{
			
		}

		/// <inheritdoc/>
		public T Get<T>(string _key)
		{
			if (Exists(_key))
			{
				return this.UnsafeGet<T>(_key);
			}
			else
			{
				// A missing key throws rather than yielding default(T). Use the two-argument
				// overload for a fallback.
				throw new KeyNotFoundException();
			}
		}

		/// <inheritdoc/>
		public T Get<T>(string _key, T _default)
		{
			if (Exists(_key))
			{
				return this.UnsafeGet<T>(_key);
			}
			else
			{
				// A missing key returns the default even when T is unsupported, because UnsafeGet
				// is never reached.
				return _default;
			}
		}

		/// <inheritdoc/>
		public bool Exists(string _key)
		{
			return UnityEngine.PlayerPrefs.HasKey(_key);
		}

		/// <inheritdoc/>
		/// It is imposible to retrieve the keys of PlayerPrefs, so this property
		/// is not available for this class.
		/// <exception cref="NotSupportedException"></exception>
		public IEnumerable<string> AllKeys
		{
			get
			{
				throw new NotSupportedException("PlayerPrefs do not expose the names of the keys, " + 
					                            "so this property is not implemented.");
			}
		}

		/// <inheritdoc/>
		public void Set(string _key, string _val)
		{
			UnityEngine.PlayerPrefs.SetString(_key, _val);
		}

		/// <inheritdoc/>
		public void Set(string _key, int _val)
		{
			UnityEngine.PlayerPrefs.SetInt(_key, _val);
		}

		/// <inheritdoc/>
		public void Set(string _key, float _val)
		{
			UnityEngine.PlayerPrefs.SetFloat(_key, _val);
		}

		/// <inheritdoc/>
		public void Set(string _key, uint _val)
		{
			// Example: 3000000000 exceeds int, so it is kept as the text "3000000000" and read
			// back with Convert.ToUInt32.
			UnityEngine.PlayerPrefs.SetString(_key, _val.ToString());
		}

		/// <inheritdoc/>
		public void Set(string _key, long _val)
		{
			UnityEngine.PlayerPrefs.SetString(_key, _val.ToString());
		}

		/// <inheritdoc/>
		public void Set(string _key, byte[] _val)
		{
			// A null array makes Convert.ToBase64String throw ArgumentNullException, so nothing is
			// written.
			string _base64EncodedVal = Convert.ToBase64String(_val);
			UnityEngine.PlayerPrefs.SetString(_key, _base64EncodedVal);
		}

		/// <inheritdoc/>
		public void Set(string _key, DateTime _val)
		{
			long _unixTimestamp = DateUtils.GetUNIXTimestamp(_val);
			// Reuses the long setter so UnsafeGet<DateTime> can decode the value through
			// UnsafeGet<long>.
			Set(_key, _unixTimestamp);
		}
	
		/// <inheritdoc/>
		public void Remove(string _key)
		{
			UnityEngine.PlayerPrefs.DeleteKey(_key);
		}

		/// <inheritdoc/>
		public void Clear()
		{
			// Deletes every PlayerPrefs key of the app, including keys not written through this
			// adapter.
			UnityEngine.PlayerPrefs.DeleteAll();
		}

		/// <summary>
		/// Gets the typed value without further checks for existance
		/// or type safety.
		/// </summary>
		/// <returns>The typed value.</returns>
		/// <param name="_key">Key.</param>
		/// <typeparam name="T">Type of the value.</typeparam>
		private T UnsafeGet<T>(string _key)
		{
			object _resVal = null;
			if (typeof(T) == typeof(string))
			{
				_resVal = UnityEngine.PlayerPrefs.GetString(_key);
			}
			else if (typeof(T) == typeof(int))
			{
				_resVal = UnityEngine.PlayerPrefs.GetInt(_key);
			}
			else if (typeof(T) == typeof(float))
			{
				_resVal = UnityEngine.PlayerPrefs.GetFloat(_key);
			}
			else if (typeof(T) == typeof(long))
			{
				// Long values are stored as strings to prevent overflow.
				_resVal = Convert.ToInt64(UnityEngine.PlayerPrefs.GetString(_key), 10);
			}
			else if (typeof(T) == typeof(uint))
			{
				// Unsigned values are stored as strings to prevent overflow.
				_resVal = Convert.ToUInt32(UnityEngine.PlayerPrefs.GetString(_key), 10);
			}
			else if (typeof(T) == typeof(byte[]))
			{
				// Bytes are stored as base64 strings.
				string _base64EncodedVal = UnityEngine.PlayerPrefs.GetString(_key);
				_resVal = Convert.FromBase64String(_base64EncodedVal);
			}
			else if (typeof(T) == typeof(DateTime))
			{
				// DateTimes are stored as UNIX timestamps in long strings.
				_resVal = DateUtils.dateFromUNIXTimestamp(UnsafeGet<long>(_key));
			}
			else
			{
				// Any other type, such as bool or double, is rejected once the key exists.
				throw new NotSupportedException("Type " + typeof(T) + " not supported");
			}
			// Each branch boxes exactly type T, so this unboxing cast always succeeds.
			return (T)_resVal;
		}
	}
}
