/*
 * Persists typed key/value pairs in an Android SharedPreferences file via Unity's Java bridge. A
 * static constructor opens the file and one shared editor from the current activity; each write
 * goes through that editor and is applied at once. Reads check existence first, then pick the
 * getter by the requested type. Off Android the handles stay null and each method is a no-op or
 * reports the key missing, so Get without a default throws.
 */
using ValleRia.Utils.Date;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ValleRia.PersistentStorage
{
	/// <summary>
	/// Android preferences adapter.
	/// Enables persistent storage of key/value pairs on Android.
	/// </summary>

	public class SharedPreferencesAdapter : IPersistentStorage, IReadOnlyPersistentStorage
	{
        /// <summary>
        /// Name of the preferences file; changing it starts from an empty store.
        /// </summary>
        private const string FileName = "SW_SharedPreferencesFile";
        /// <summary>
        /// Matches Android's Context.MODE_PRIVATE value of 0, so only this app can read the file.
        /// </summary>
        private const int MODE_PRIVATE = 0;

        /// <summary>
        /// Shared by all instances and null outside Android.
        /// </summary>
        private static AndroidJavaObject s_sharedPreferences;
        private static AndroidJavaObject s_preferencesEditor;

        static SharedPreferencesAdapter()
        {
            if (IsInvalidPlatform())
            {
                return;
            }
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activityObject = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            s_sharedPreferences = activityObject.Call<AndroidJavaObject>("getSharedPreferences", FileName, MODE_PRIVATE);
            // One editor is reused for every write, and each write calls apply on it.
            s_preferencesEditor = s_sharedPreferences.Call<AndroidJavaObject>("edit");
        }

		#region implemented members of IReadOnlyPersistentStorage

		public T Get<T>(string _key)
		{
			if (Exists(_key))
			{
				return UnsafeGet<T>(_key);
			}
            // Off Android, Exists is always false, so this always throws there.
            throw new KeyNotFoundException();
		}

		public T Get<T>(string _key, T _default)
		{
			if (Exists(_key))
			{
				return UnsafeGet<T>(_key);
			}
            return _default;	
		}

		public bool Exists(string _key)
		{
            if (IsInvalidPlatform())
            {
                return false;
            }
            return s_sharedPreferences.Call<bool>("contains", _key);
		}

		public IEnumerable<string> AllKeys
		{
			get
			{
				throw new NotSupportedException("AllKeys is not supported by SharedPreferencesAdapter.");
			}
		}
		#endregion

		#region implemented members of IPersistentStorage

        public void Set(string _key, string _val)
        {
            if (IsInvalidPlatform())
            {
                return;
            }
            s_preferencesEditor.Call<AndroidJavaObject>("putString", _key, _val);
            Apply();
        }

        public void Set(string _key, int _val)
        {
            if (IsInvalidPlatform())
            {
                return;
            }
            s_preferencesEditor.Call<AndroidJavaObject>("putInt", _key, _val);
            Apply();
        }

        public void Set(string _key, float _val)
        {
            if (IsInvalidPlatform())
            {
                return;
            }
            s_preferencesEditor.Call<AndroidJavaObject>("putFloat", _key, _val);
            Apply();
        }

        public void Set(string _key, uint _val)
        {
            if (IsInvalidPlatform())
            {
                return;
            }
            // A uint is stored as a long so values above int.MaxValue, such as 4000000000, fit;
            // UnsafeGet casts it back.
            s_preferencesEditor.Call<AndroidJavaObject>("putLong", _key, (long)_val);
            Apply();
        }

        public void Set(string _key, long _val)
        {
            if (IsInvalidPlatform())
            {
                return;
            }
            s_preferencesEditor.Call<AndroidJavaObject>("putLong", _key, _val);
            Apply();
        }

        public void Set(string _key, byte[] _val)
        {
            if (IsInvalidPlatform())
            {
                return;
            }
            // Bytes are stored as a Base64 string, which UnsafeGet decodes.
            string stringVal = Convert.ToBase64String(_val);
            s_preferencesEditor.Call<AndroidJavaObject>("putString", _key, stringVal);
            Apply();
        }

        public void Set(string _key, DateTime _val)
        {
            if (IsInvalidPlatform())
            {
                return;
            }
            // Dates are stored as a UNIX timestamp via DateUtils and rebuilt with
            // DateUtils.dateFromUNIXTimestamp.
            long unixTimestamp = DateUtils.GetUNIXTimestamp(_val);
            s_preferencesEditor.Call<AndroidJavaObject>("putLong", _key, unixTimestamp);
            Apply();
        }

        public void Remove(string _key)
        {
            if (IsInvalidPlatform())
            {
                return;
            }
            s_preferencesEditor.Call<AndroidJavaObject>("remove", _key);
            Apply();
        }

        public void Clear()
        {
            if (IsInvalidPlatform())
            {
                return;
            }
            s_preferencesEditor.Call<AndroidJavaObject>("clear");
            Apply();
        }
		#endregion

		/// <summary>
		/// Callers check Exists first, so the fallback values passed to Android matter only if the
		/// key is gone by then. A type other than string, int, float, long, uint, byte[] or
		/// DateTime, such as bool, throws NotSupportedException.
		/// </summary>
		private T UnsafeGet<T>(string _key)
		{
            object val;
            if (typeof(T) == typeof(string))
            {
                val = s_sharedPreferences.Call<string>("getString", _key, null);
            }
            else if (typeof(T) == typeof(int))
            {
                val = s_sharedPreferences.Call<int>("getInt", _key, 0);
            }
            else if (typeof(T) == typeof(float))
            {
                val = s_sharedPreferences.Call<float>("getFloat", _key, 0.0f);
            }
            else if (typeof(T) == typeof(long))
            {
                val = s_sharedPreferences.Call<long>("getLong", _key, 0L);
            }
            else if (typeof(T) == typeof(uint))
            {
                // The stored long is cast back to uint, the reverse of Set(uint).
                val = (uint)s_sharedPreferences.Call<long>("getLong", _key, 0L);
            }
            else if (typeof(T) == typeof(byte[]))
            {
                string stringVal = s_sharedPreferences.Call<string>("getString", _key, string.Empty);
                val = Convert.FromBase64String(stringVal);
            }
            else if (typeof(T) == typeof(DateTime))
            {
                long unixTimestamp = s_sharedPreferences.Call<long>("getLong", _key, 0L);
                val = DateUtils.dateFromUNIXTimestamp(unixTimestamp);
            }
            else
            {
                throw new NotSupportedException("Type " + typeof(T) + " not supported");
            }
            // val is boxed as exactly T, so this unboxing cast succeeds.
            return (T)val;
        }

        private void Apply()
        {
            if (IsInvalidPlatform())
            {
                return;
            }
            // apply commits the editor's pending changes in memory and has Android write them to
            // disk asynchronously.
            s_preferencesEditor.Call("apply");
        }

        private static bool IsInvalidPlatform()
        {
            // Any platform other than Android counts as invalid, including the editor.
            return UnityEngine.Application.platform != RuntimePlatform.Android;
        }
    }
}
