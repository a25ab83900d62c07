/*
 * Keeps a map from game notification ids to integer notification ids and mirrors it into
 * persistent storage under one key. The constructor loads the saved pairs. Add, Remove and
 * ClearAll each change the map and then rewrite the whole stored string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ValleRia.PersistentStorage;

namespace ValleRia.LocalNotifications
{
    public class NotificationIdsStorage
    {
        #region Fields

        private IPersistentStorage m_storage;

        private Dictionary<string, int> m_notifIds = new Dictionary<string, int>();

        private const string m_persistKey = "local_notification_ids";
        private const char m_separator = ',';

        #endregion

        #region Public: Properties: C-tor

        public NotificationIdsStorage(IPersistentStorage _storage)
        {
            m_storage = _storage;
            Load();
        }

        #endregion

        #region Public: Properties

        public void Add(string _gameNotifId, int _notificationId)
        {
            // Assigning through the indexer replaces any id already stored for the same game id
            // instead of throwing on a duplicate key.
            m_notifIds[_gameNotifId] = _notificationId;
            Persist();
        }

        public void Remove(string _gameNotifId)
        {
            if (m_notifIds.ContainsKey(_gameNotifId))
            {
                m_notifIds.Remove(_gameNotifId);
                Persist();
            }
        }

        public void ClearAll()
        {
            m_notifIds.Clear();
            Persist();
        }

        #endregion

        #region Private Members

        private void Persist()
        {
            var sb = new StringBuilder();
            foreach (KeyValuePair<string, int> kv in m_notifIds)
            {
                // Each pair is written as key, separator, value, separator, so the map {a:3, b:7}
                // is stored as "a,3,b,7," with a trailing comma.
                sb.Append(string.Format("{0}{1}{2}{1}", kv.Key, m_separator, kv.Value));
            }
            m_storage.Set(m_persistKey, sb.ToString());
        }

        private void Load()
        {
            if (m_storage.Exists(m_persistKey))
            {
                m_notifIds.Clear();

                string value = m_storage.Get<string>(m_persistKey);
                // The trailing separator makes Split leave an empty last entry. The loop bound
                // Length - 1 walks the pairs and skips that leftover: for example, "a,3," splits
                // into ["a","3",""] and only i = 0 is read.
                string[] splits = value.Split(m_separator);

                int id = -1;
                for (int i = 0; i < (splits.Length - 1); i+=2)
                {
                    // Any pair whose value fails to parse as an integer is skipped without a
                    // message.
                    if (int.TryParse(splits[i + 1], out id))
                    {
                        m_notifIds.Add(splits[i], id);
                    }
                }
            }
        }

        #endregion

        #region Public : properties
        /// <summary>
        /// This returns the live dictionary, not a copy, and changes made through it are not
        /// persisted until the next Add, Remove or ClearAll.
        /// </summary>
        public Dictionary<string, int> ActiveNotificationIds
        {
            get
            {
                return m_notifIds;
            }
        }
        #endregion
    }
}
