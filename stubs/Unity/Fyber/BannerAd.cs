// Stand-in for the Fyber SDK's BannerAd: Start shows it at the chosen edge until Destroy.
namespace FyberPlugin
{
    public class BannerAd : Ad
    {
        private string m_position = "bottom";
        private bool m_showing;

        internal BannerAd() : base(AdFormat.BANNER)
        {
        }

        public void DisplayAtTop()
        {
            m_position = "top";
        }

        public void DisplayAtBottom()
        {
            m_position = "bottom";
        }

        public override void Start()
        {
            m_showing = true;
            FyberStandInRunner.Log("banner shown at the " + m_position);
        }

        /// <summary>Stand-in only (read by tests): whether the banner is on screen.</summary>
        public bool Showing { get { return m_showing; } }

        public void Destroy()
        {
            if (m_showing)
            {
                FyberStandInRunner.Log("banner removed");
            }
            m_showing = false;
        }
    }
}
