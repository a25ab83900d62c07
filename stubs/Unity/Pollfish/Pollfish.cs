// Stand-in for the Pollfish SDK: after init a survey becomes available (surveyReceived, next frame);
// shown, it opens, completes and closes over frames. It reports to the project's PollfishListener on
// the object named by SetEventObjectPollfish, as the SDK's native side would.
using System.Collections;
using UnityEngine;
using ValleRia.Unity.Ads.Networks;

public static class Pollfish
{
    private const string kSurveyInfo = "0,1.00";
    private const int kSurveyFrames = 3;

    private static string s_eventObjectName;
    private static bool s_surveyPresent;

    public static void SetEventObjectPollfish(string _objectName)
    {
        s_eventObjectName = _objectName;
    }

    public static bool IsPollfishPresent()
    {
        return s_surveyPresent;
    }

    /// <summary>Stand-in only (read by tests): the API key of the last init.</summary>
    public static string ApiKey { get; private set; }

    public static void PollfishInitFunction(int _position, int _padding, string _apiKey, bool _debugMode, bool _customMode)
    {
        ApiKey = _apiKey;
        PollfishListener listener = FindListener();
        if (listener != null)
        {
            listener.StartCoroutine(ReceiveSurvey(listener));
        }
    }

    public static void ShowPollfish()
    {
        PollfishListener listener = FindListener();
        if (!s_surveyPresent || listener == null)
        {
            Debug.Log("Pollfish (stand-in): no survey to show");
            return;
        }
        s_surveyPresent = false;
        listener.StartCoroutine(RunSurvey(listener));
    }

    public static void HidePollfish()
    {
    }

    private static PollfishListener FindListener()
    {
        GameObject go = s_eventObjectName != null ? GameObject.Find(s_eventObjectName) : null;
        return go != null ? go.GetComponent<PollfishListener>() : null;
    }

    private static IEnumerator ReceiveSurvey(PollfishListener _listener)
    {
        yield return null;
        s_surveyPresent = true;
        Debug.Log("Pollfish (stand-in): survey available");
        _listener.surveyReceived(kSurveyInfo);
    }

    private static IEnumerator RunSurvey(PollfishListener _listener)
    {
        yield return null;
        _listener.surveyOpened();
        for (int i = 0; i < kSurveyFrames; ++i)
        {
            yield return null;
        }
        Debug.Log("Pollfish (stand-in): survey completed");
        _listener.surveyCompleted(kSurveyInfo);
        _listener.surveyClosed();
    }
}
