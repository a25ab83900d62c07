/*
 * Decides when to ask the user to rate the app. Significant events (registered with their points)
 * add to a score; allowing rules let the prompt through (e.g. enough points) unless a blocking rule
 * forbids it (e.g. this version is rated, or the user was asked recently). The values live in the
 * persistent storage (RateValueMgr); the score can restart after each prompt and after rating.
 */
using System;
using System.Collections.Generic;
using ValleRia.Application;
using ValleRia.Logging;
using ValleRia.PersistentStorage;

namespace ValleRia.RateApp
{
    public class RateAppMgr
    {
        private readonly RateValueMgr m_values;
        private readonly IVersionProvider m_versionProvider;
        private readonly Dictionary<string, int> m_significantEvents = new Dictionary<string, int>();
        private readonly List<IRateAppAllowRule> m_allowingRules = new List<IRateAppAllowRule>();
        private readonly List<IRateAppBlockRule> m_blockingRules = new List<IRateAppBlockRule>();

        public RateAppMgr(IPersistentStorage _storage, IVersionProvider _versionProvider)
        {
            m_values = new RateValueMgr(_storage);
            m_versionProvider = _versionProvider;
        }

        /// <summary>
        /// Whether the significance points restart at 0 each time the user is asked.
        /// </summary>
        public bool ResetSignificantScoreOnReminder { get; set; }

        /// <summary>
        /// Whether the significance points restart at 0 when the user rates the app.
        /// </summary>
        public bool ResetSignificantScoreOnRate { get; set; }

        public ICommonValueProvider ValueMgr
        {
            get { return m_values; }
        }

        public void RegisterSignificantEvent(string _eventID, int _points)
        {
            m_significantEvents[_eventID] = _points;
        }

        public void RegisterAllowingRule(IRateAppAllowRule _rule)
        {
            m_allowingRules.Add(_rule);
        }

        public void RegisterBlockingRule(IRateAppBlockRule _rule)
        {
            m_blockingRules.Add(_rule);
        }

        /// <summary>
        /// Adds the points of a registered significant event; unknown events count nothing.
        /// </summary>
        public void HandleUserDidCompleteSignificantEvent(string _eventID)
        {
            int points;
            if (!m_significantEvents.TryGetValue(_eventID, out points))
            {
                Logger.Warning("RateAppMgr: unknown significant event " + _eventID);
                return;
            }
            m_values.AddSignificance(points);
        }

        public void HandleUserPromptedToRateApp()
        {
            m_values.AddPrompt(DateTime.UtcNow);
            if (ResetSignificantScoreOnReminder)
            {
                m_values.ResetSignificance();
            }
        }

        public void HandleUserDidRateApp()
        {
            m_values.AddRatedVersion(m_versionProvider.Version);
            if (ResetSignificantScoreOnRate)
            {
                m_values.ResetSignificance();
            }
        }

        /// <summary>
        /// The first blocking rule that blocks decides "no"; else the first allowing rule that allows
        /// decides "yes"; else "no".
        /// </summary>
        public RateRuleResults ShouldAllowDetailed()
        {
            foreach (IRateAppBlockRule rule in m_blockingRules)
            {
                if (rule.ShouldBlock())
                {
                    return new RateRuleResults(false, rule.GetType().Name);
                }
            }
            foreach (IRateAppAllowRule rule in m_allowingRules)
            {
                if (rule.ShouldAllow())
                {
                    return new RateRuleResults(true, rule.GetType().Name);
                }
            }
            return new RateRuleResults(false, RateRuleResults.NO_ALLOWING_RULE);
        }
    }
}
