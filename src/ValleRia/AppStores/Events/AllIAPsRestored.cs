using System.Collections.Generic;
using ValleRia.Events;

namespace ValleRia.AppStores.Events
{
    /// <summary>
    /// A restore ended: the products it brought back and those it failed to (both empty when it
    /// found nothing).
    /// </summary>
    public class AllIAPsRestored : Event
    {
        public const string EVENT_ID = "AllIAPsRestored";

        private readonly IList<Product> m_restored;
        private readonly IList<Product> m_failed;

        public AllIAPsRestored(IList<Product> _restored, IList<Product> _failed)
            : base(EVENT_ID)
        {
            m_restored = _restored;
            m_failed = _failed;
        }

        public IList<Product> RestoredProducts { get { return m_restored; } }
        public IList<Product> FailedProducts { get { return m_failed; } }

        public override string ToString()
        {
            return string.Format("[AllIAPsRestored: Restored={0}, Failed={1}]", m_restored.Count, m_failed.Count);
        }
    }
}
