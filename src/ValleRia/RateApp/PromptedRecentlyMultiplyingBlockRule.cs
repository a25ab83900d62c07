using System;

namespace ValleRia.RateApp
{
    /// <summary>
    /// Blocks the prompt for a while after the last one. The wait grows with each prompt: the
    /// minimum wait times the factor to the power of (prompts - 1).
    /// </summary>
    public class PromptedRecentlyMultiplyingBlockRule : IRateAppBlockRule
    {
        private readonly ICommonValueProvider m_values;
        private readonly TimeSpan m_minWait;
        private readonly float m_factor;

        public PromptedRecentlyMultiplyingBlockRule(ICommonValueProvider _values, TimeSpan _minWait, float _factor)
        {
            m_values = _values;
            m_minWait = _minWait;
            m_factor = _factor;
        }

        public bool ShouldBlock()
        {
            DateTime? lastPrompt = m_values.GetLastPromptDate();
            if (!lastPrompt.HasValue)
            {
                return false;
            }
            int prompts = Math.Max(1, m_values.GetTotalPrompts());
            TimeSpan wait = TimeSpan.FromTicks((long)(m_minWait.Ticks * Math.Pow(m_factor, prompts - 1)));
            return DateTime.UtcNow - lastPrompt.Value < wait;
        }
    }
}
