// Stand-in-only component that plays the Fyber SDK's part over frames: fetched ads become available
// on the next frame (or the request fails while the SDK isn't started), and shown ads report through
// FyberCallback. It lives on one object kept across scenes.
using System.Collections;
using UnityEngine;

namespace FyberPlugin
{
    public class FyberStandInRunner : MonoBehaviour
    {
        private static FyberStandInRunner s_instance;

        internal static void Run(IEnumerator _routine)
        {
            if (s_instance == null)
            {
                GameObject go = new GameObject("FyberStandIn");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<FyberStandInRunner>();
            }
            s_instance.StartCoroutine(_routine);
        }

        internal static void Fetch(Ad _ad)
        {
            Run(DoFetch(_ad));
        }

        internal static void Log(string _message)
        {
            if (FyberLogger.Enabled)
            {
                Debug.Log("Fyber (stand-in): " + _message);
            }
        }

        private static IEnumerator DoFetch(Ad _ad)
        {
            yield return null;
            if (!Fyber.Started)
            {
                FyberCallback.ReportRequestFail(new RequestError("the SDK has not been started"));
                yield break;
            }
            Log(_ad.AdFormat + " ad available");
            FyberCallback.ReportAdAvailable(_ad);
        }
    }
}
