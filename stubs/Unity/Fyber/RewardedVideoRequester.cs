// Stand-in for the Fyber SDK's RewardedVideoRequester: fetches a rewarded video.
namespace FyberPlugin
{
    public class RewardedVideoRequester
    {
        private bool m_notifyUserOnCompletion = true;

        private RewardedVideoRequester()
        {
        }

        public static RewardedVideoRequester Create()
        {
            return new RewardedVideoRequester();
        }

        public RewardedVideoRequester NotifyUserOnCompletion(bool _notify)
        {
            // Ignored here; in the SDK it toggles a completion toast.
            m_notifyUserOnCompletion = _notify;
            return this;
        }

        public void Request()
        {
            FyberStandInRunner.Fetch(new Ad(AdFormat.REWARDED_VIDEO));
        }
    }
}
