/*
 * Builds the two support email messages, report-an-issue and send-feedback, which share one
 * recipient read from the support_email config var and differ only in subject wording and in the
 * opening text of the body. The subject packs the app name, platform, version, session number and
 * a VIP tag for users who bought in-app purchases. The body joins an English-localized intro, a
 * device and account diagnostic block from GetUserInfo, and lists of owned themes, IAPs and
 * consumables. A failure while building the body is written into the body instead of being thrown,
 * so callers always get a message back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Brimenex.Content.Core;
using Brimenex.Core;
using ValleRia.Application;
using ValleRia.Core;
using ValleRia.Sharing;

public static class EmailHelper
{
    /// <summary>
    /// Returns a message keyed by to, subject and body; passing true makes the body open with the
    /// issue-report text. Only the recipient and subject are logged, not the body.
    /// </summary>
    public static Message GetReportIssueMessage()
    {
        Message emailMessage = new Message();
        emailMessage["to"] = ValleRia.Vars.Vars.String("support_email");
        emailMessage["subject"] = GetEmailSubjectForSupport();
        emailMessage["body"] = GetEmailBody(true);

        SWLogger.Info("[Message] To: " + emailMessage["to"] + ", Subject: " + emailMessage["subject"]);
        return emailMessage;
    }

    public static Message GetSendFeedbackMessage()
    {
        Message emailMessage = new Message();
        emailMessage["to"] = ValleRia.Vars.Vars.String("support_email");
        emailMessage["subject"] = GetEmailSubjectForFeedback();
        emailMessage["body"] = GetEmailBody(false);

        SWLogger.Info("[Message] To: " + emailMessage["to"] + ", Subject: " + emailMessage["subject"]);
        return emailMessage;
    }

    private static string GetEmailSubjectForSupport()
    {
        // The pieces are concatenated in order; the session piece ends with a space and the VIP
        // piece starts with one, so a paying user's subject has two spaces before [VIP] and a
        // non-paying user's subject ends with one trailing space.
        return string.Format("{0}{1}{2}{3}{4}",
            SW.AppHelper.AppName,
            " [" + SW.CurrentPlatform.ToString() + "]",
            " | Report an issue for v. " + SW.AppHelper.Version,
            " | Session: " + SW.AppHelper.SessionID + " ",
            U13BrimenexHelper.Instance.UserHasPurchasedIAPs() ? " [VIP]" : string.Empty
        );
    }

    private static string GetEmailSubjectForFeedback()
    {
        return string.Format("{0}{1}{2}{3}{4}",
            SW.AppHelper.AppName,
            " [" + SW.CurrentPlatform.ToString() + "]",
            " | Send feedback for v. " + SW.AppHelper.Version,
            " | Session: " + SW.AppHelper.SessionID + " ",
            U13BrimenexHelper.Instance.UserHasPurchasedIAPs() ? " [VIP]" : string.Empty
        );
    }

    private static string GetEmailBody(bool _reportIssue)
    {
        StringBuilder sb = new StringBuilder();
        // Whatever was appended before a throwing step stays in the builder, so a partial body is
        // followed by the exception text.
        try
        {
            sb.Append(GetInitialMessage(_reportIssue));

            sb.Append("-----Upgrades----------\n");
            sb.Append(GetUnlocksOwned() + "\n");
            sb.Append(GetIAPsAndConsumables() + "\n");
        }
        catch (Exception e)
        {
            sb.Append("Exception while generating e-mail body: " + e);
        }

        return sb.ToString();
    }

    private static string GetInitialMessage(bool _reportIssue)
    {
        if (_reportIssue)
        {
            // Keys are resolved in English whatever the device language is, and the run of blank
            // lines leaves room above the diagnostic block for the user's own text.
            return ValleRia.Localization.LocalizerExtensions.TranslatedIn("reportissue_message_plaintext", "en") + "\n\n\n\n\n\n\n" +
                ValleRia.Localization.LocalizerExtensions.TranslatedIn("reportissue_device_details_header", "en") + " \n\n" +
                "------------------\n" +
                GetUserInfo() + "\n\n";
        }
        else
        {
            return ValleRia.Localization.LocalizerExtensions.TranslatedIn("sendfeedback_message_plaintext", "en") + "\n\n\n\n\n\n\n" +
                ValleRia.Localization.LocalizerExtensions.TranslatedIn("reportissue_device_details_header", "en") + " \n\n" +
                "------------------\n" +
                GetUserInfo() + "\n\n";
        }
    }

    private static string GetUserInfo()
    {
        Brimenex.DeviceInfo.ILuminusDeviceInfoProvider deviceInfoProvider = U13BrimenexHelper.Instance.DeviceInfoProvider;

        #region TokenFuu string
        IList<string> allTokens = U13BrimenexHelper.Instance.GetAllUserTokensUsedOnDevice();
        string tokensString = string.Empty;
        // The extra token list is added only when more than one token has been used on the device;
        // with zero or one token this line is left out.
        if (allTokens.Count > 1)
        {
            tokensString = "\nAll tokens used on device: " + string.Join(", ", allTokens.ToArray());
        }
        #endregion

        #region /DeviceidFuu string
        IList<string> allDevices = U13BrimenexHelper.Instance.AllStoredDevices;
        string devicesString = string.Empty;
        if (allDevices.Count > 1)
        {
            devicesString = "\nAll device IDs used on device: " + string.Join(", ", allDevices.ToArray());
        }
        #endregion

        // Lines are joined with explicit newlines; the token and device strings each begin with
        // their own newline, so they fit between the last-token line and the Device ID line and
        // leave no gap when empty.
        string message = "Version: " + deviceInfoProvider.AppVersion + "\n" +
            "First on device: " + SW.AppHelper.FirstVersion + ", Previous: " + SW.AppHelper.LastVersion + "\n" +
            "Session: " + SW.AppHelper.SessionID + ", osSession: " + SW.AppHelper.OSSessionID + "\n" +
            "Session ID: " + SW.AppHelper.SessionUniqueID + "\n" +
            "------------------\n" +
            "Device: " + deviceInfoProvider.Model + "\n" +
            "Platform: " + deviceInfoProvider.Type + ", " + deviceInfoProvider.Market + ", " + UnityEngine.SystemInfo.operatingSystem + "\n" +
            "Language: " + deviceInfoProvider.DeviceLanguage + "\n" +
            "Screen resolutions: " + string.Join(", ", deviceInfoProvider.ScreenResolutions.ToArray()) + "\n" +
            "------------------\n" +
            "User Token: " + Luminus.Instance.UserToken + "\n" +
            "Last Token used: " + Luminus.Instance.UserTokenOrLastUsed +
            tokensString +
            devicesString +
            "\nDevice ID: " + deviceInfoProvider.DeviceId + "\n" +
            "Device token: " + deviceInfoProvider.DeviceToken + "\n" +
            "Luminus Version: " + deviceInfoProvider.LuminusVersion + "\n" +
            "------------------\n" +
            "Coins: " + U13BrimenexHelper.Instance.GetPlayerCoins() + "\n" +
            "Games: " + ServicesByType.GetService<IReadOnlyAppStats>().GamesPlayed + "\n" +
            "Duration: " + SW.AppHelper.GetAppDurationCumulative().TotalSeconds + "sec";

        StringBuilder sb = new StringBuilder(message);
        // Connection-mode details are added only in developer mode; AppendLine with "\n" writes
        // that newline plus a line break, which leaves a blank line before the marker.
        if (SW.AppHelper.DeveloperMode)
        {
            sb.AppendLine("\n");
            sb.AppendLine("~~~~~~ dev mode only ~~~~~~");
            sb.AppendLine("Developer Mode");
            sb.AppendLine("Luminus initial mode: " + U13BrimenexHelper.Instance.InitialConnectionMode);
            sb.AppendLine("Currently " + U13BrimenexHelper.Instance.ConnectionMode);
            sb.AppendLine("~~~~~~~~~~~~~~~~~~~~~~~~~~~");
        }

        return sb.ToString();
    }

    private static string GetIAPsAndConsumables()
    {
        StringBuilder stringBuilder = new StringBuilder();
        string[] resourceNames = Luminus.Instance.UserStateMgr.GetAllResourceNames();

        // Every resource name known to the user state is wrapped so that its traits and its IAP or
        // consumable kind can be queried.
        List<FriendlyGameResource> allResources = resourceNames.ToList()
            .ConvertAll(item => new FriendlyGameResource(Luminus.Instance.GetResource(item)));

        List<string> themes = allResources.Where(item => item.HasTrait("theme")).ToList()
            .ConvertAll(item => item.Name);
        // An empty list still writes the label, with nothing after it.
        stringBuilder.AppendLine("Themes: " + string.Join(", ", themes.ToArray()));

        // Theme names are excluded here because themes were already listed above, so a theme that
        // is also a non-consumable IAP appears only once.
        List<string> nonConsumableIAPs = allResources.Where(item => item.IsIAP() && item.IsNonConsumable() && !themes.Contains(item.Name)).ToList()
            .ConvertAll(item => item.Name);
        stringBuilder.AppendLine("Non-consumable IAPs: " + string.Join(", ", nonConsumableIAPs.ToArray()));

        // Each consumable is shown as its name followed by its current count, looked up by name.
        List<string> consumables = allResources.Where(item => item.IsConsumable()).ToList()
            .ConvertAll(item => item.Name + ": " + Luminus.Instance.GetResourceCount(item.Name));
        stringBuilder.AppendLine("Consumables: " + string.Join(", ", consumables.ToArray()));

        return stringBuilder.ToString();
    }

    private static string GetUnlocksOwned()
    {
        return string.Empty;
    }
}
