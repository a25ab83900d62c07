using ValleRia.Events;

namespace ValleRia.AppStores.Events
{
    /// <summary>
    /// A restore failed to bring back a purchase; Progress is the share of the restore done (0..1).
    /// </summary>
    public class IAPNotRestored : Event
    {
        public const string EVENT_ID = "IAPNotRestored";

        private readonly Product m_product;
        private readonly float m_progress;

        public IAPNotRestored(Product _product, float _progress)
            : base(EVENT_ID)
        {
            m_product = _product;
            m_progress = _progress;
        }

        public Product LastProduct { get { return m_product; } }
        public float Progress { get { return m_progress; } }
    }
}
