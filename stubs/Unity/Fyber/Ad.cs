// Stand-in for the Fyber SDK's Ad: a fetched ad. Start plays it: AdStarted on the next frame, then,
// a few frames later, AdFinished saying it played to the end.
using System.Collections;
using UnityEngine;

namespace FyberPlugin
{
    public class Ad
    {
        private const int kPlayFrames = 3;

        private bool m_started;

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

        private IEnumerator Play()
        {
            yield return null;
            FyberCallback.ReportAdStarted(this);
            for (int i = 0; i < kPlayFrames; ++i)
            {
                yield return null;
            }
            FyberStandInRunner.Log(AdFormat + " ad played to the end");
            FyberCallback.ReportAdFinished(new AdResult(AdFormat, AdStatus.OK, "CLOSE_FINISHED"));
        }

        public override string ToString()
        {
            return "[Ad " + AdFormat + "]";
        }
    }
}
