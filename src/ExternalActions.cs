/*
 * Opens external web pages and starts support emails. Each URL is read from a config var, and the
 * store-related keys are prefixed with the current platform market name, as in <market>:rate_url,
 * so each store gets its own link.
 */
using ValleRia.Core;
using UnityEngine;

public static class ExternalActions
{
    public static void OpenFBPage()
    {
        OpenURL(ValleRia.Vars.Vars.String("facebook_page_url"));
    }

    public static void OpenTwitterPage()
    {
        OpenURL(ValleRia.Vars.Vars.String("twitter_page_url"));
    }

    public static void OpenMoreGamesPage()
    {
        OpenURL(ValleRia.Vars.Vars.String(string.Format("{0}:company_page_url", SW.CurrentPlatformMarketName)));
    }

    public static void OpenPrivacyPage()
    {
        OpenURL(ValleRia.Vars.Vars.String("privacy_policy_url"));
    }

    public static void OpenAppPage()
    {
        OpenURL(ValleRia.Vars.Vars.String(string.Format("{0}:app_url", SW.CurrentPlatformMarketName)));
    }

    public static void OpenRatePage()
    {
        OpenURL(ValleRia.Vars.Vars.String(string.Format("{0}:rate_url", SW.CurrentPlatformMarketName)));
    }

    public static void ReportIssue()
    {
        // If no email sharer is available, nothing happens and no message is built.
        ValleRia.Sharing.ISharer emailSharer = SW.SharerFactory.GetSharer("email");
        if (emailSharer != null)
        {
            emailSharer.Share(EmailHelper.GetReportIssueMessage());
        }
    }

    public static void SendFeedback()
    {
        ValleRia.Sharing.ISharer emailSharer = SW.SharerFactory.GetSharer("email");
        if (emailSharer != null)
        {
            emailSharer.Share(EmailHelper.GetSendFeedbackMessage());
        }
    }

    /// <summary>
    /// Logs the URL before passing it to Unity's Application.OpenURL.
    /// </summary>
    private static void OpenURL(string _url)
    {
        SWLogger.Info("OpenURL: " + _url);
        Application.OpenURL(_url);
    }
}
