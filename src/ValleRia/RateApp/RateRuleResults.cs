namespace ValleRia.RateApp
{
    /// <summary>
    /// Whether the rate-app prompt may be shown, and the name of the rule that decided it.
    /// </summary>
    public class RateRuleResults
    {
        public const string NO_ALLOWING_RULE = "NoAllowingRule";

        public readonly bool Allow;
        public readonly string DecidingRule;

        public RateRuleResults(bool _allow, string _decidingRule)
        {
            Allow = _allow;
            DecidingRule = _decidingRule;
        }

        public override string ToString()
        {
            return string.Format("[RateRuleResults: Allow={0}, DecidingRule={1}]", Allow, DecidingRule);
        }
    }
}
