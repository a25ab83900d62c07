// Stand-in for the Fyber SDK's Ad: a fetched ad. Start plays it: AdStarted on the next frame, then,
// a few frames later, AdFinished saying it played to the end, or that the user closed it early (CloseEarly).
using System.Collections;
using UnityEngine;

namespace FyberPlugin
{
    public class Ad
    {
        private const int kPlayFrames = 3;

        private bool m_started;
        private bool m_closedEarly;

        internal Ad(AdFormat _format)
        {
            AdFormat = _format;
        }

        public AdFormat AdFormat { get; private set; }

        public virtual void Start()
        {
            if (m_started)
            {
                Debug.LogWarning("Fyber (stand-in): " + AdFormat + " ad was already shown");
                return;
            }
            m_started = true;
            FyberStandInRunner.Run(Play());
        }

        /// <summary>Stand-in only (called by tests): the user closes the playing ad before its end.</summary>
        public void CloseEarly()
        {
            m_closedEarly = true;
        }

        private IEnumerator Play()
        {
            yield return null;
            FyberCallback.ReportAdStarted(this);
            for (int i = 0; i < kPlayFrames; ++i)
            {
                yield return null;
            }
            FyberStandInRunner.Log(AdFormat + (m_closedEarly ? " ad closed early" : " ad played to the end"));
            FyberCallback.ReportAdFinished(new AdResult(AdFormat, AdStatus.OK, m_closedEarly ? "CLOSE_ABORTED" : "CLOSE_FINISHED"));
        }

        public override string ToString()
        {
            return "[Ad " + AdFormat + "]";
        }
    }
}
