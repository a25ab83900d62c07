/*
 * The rate-app values, kept in persistent storage so they last across sessions: prompts, the
 * significance points collected, the rated versions and the date of the last prompt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValleRia.PersistentStorage;

namespace ValleRia.RateApp
{
    public class RateValueMgr : ICommonValueProvider
    {
        /// <summary>
        /// These are the storage keys. Renaming one leaves the values already saved under the old
        /// key behind, and the getters then return their defaults.
        /// </summary>
        private const string kTotalPrompts = "rateapp_total_prompts";
        private const string kSignificance = "rateapp_significance_points";
        private const string kRatedVersions = "rateapp_rated_versions";
        private const string kLastPrompt = "rateapp_last_prompt_ticks";
        /// <summary>
        /// Rated versions are stored as one string joined with this separator, for example
        /// "1.0,1.1", and GetRatedVersions splits it again when reading.
        /// </summary>
        private const char kSeparator = ',';

        private readonly IPersistentStorage m_storage;

        public RateValueMgr(IPersistentStorage _storage)
        {
            m_storage = _storage;
        }

        public int GetTotalPrompts()
        {
            return m_storage.Get<int>(kTotalPrompts, 0);
        }

        public int GetTotalSignificanceOfCustomEvents()
        {
            return m_storage.Get<int>(kSignificance, 0);
        }

        public IList<string> GetRatedVersions()
        {
            string versions = m_storage.Get<string>(kRatedVersions, string.Empty);
            // RemoveEmptyEntries turns the default empty string into an empty list rather than a
            // list with one empty entry. Each call builds a new list, so AddRatedVersion can add
            // to it.
            return versions.Split(new char[] { kSeparator }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        public DateTime? GetLastPromptDate()
        {
            long ticks = m_storage.Get<long>(kLastPrompt, 0L);
            // Zero is the default when nothing is stored, and zero or less both mean no prompt has
            // been recorded.
            if (ticks <= 0L)
            {
                return null;
            }
            // The ticks come from DateTime.UtcNow, which RateAppMgr passes to AddPrompt, so they
            // are marked as UTC for the comparison with UtcNow.
            return new DateTime(ticks, DateTimeKind.Utc);
        }

        public void AddPrompt(DateTime _utcNow)
        {
            m_storage.Set(kTotalPrompts, GetTotalPrompts() + 1);
            m_storage.Set(kLastPrompt, _utcNow.Ticks);
        }

        public void AddSignificance(int _points)
        {
            // Adds to the stored total. For example, 10 stored plus 5 points stores 15, and
            // negative points lower the total.
            m_storage.Set(kSignificance, GetTotalSignificanceOfCustomEvents() + _points);
        }

        public void ResetSignificance()
        {
            m_storage.Set(kSignificance, 0);
        }

        public void AddRatedVersion(string _version)
        {
            IList<string> versions = GetRatedVersions();
            // A version that is already stored is skipped, so rating the same version twice writes
            // nothing.
            if (!versions.Contains(_version))
            {
                versions.Add(_version);
                m_storage.Set(kRatedVersions, string.Join(kSeparator.ToString(), versions.ToArray()));
            }
        }
    }
}
