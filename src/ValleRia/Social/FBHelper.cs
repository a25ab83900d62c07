/*
 * The framework's calls to the Facebook SDK. Feed posts a link to the user's feed, initialising the
 * SDK first when needed, and reports the outcome as a FeedResult: a cancelled post is
 * CancelledByUser, an error Failed.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using ValleRia.Logging;
using ValleRia.Social.Facebook;

namespace ValleRia.Social
{
    public static class FBHelper
    {
        /// <summary>
        /// Posts a link to the feed of _toId (empty: the user's own). The action, reference and
        /// properties arguments of older feed dialogs are no longer sent.
        /// </summary>
        public static void Feed(string _toId, string _link, string _linkName, string _linkCaption, string _linkDescription,
            string _picture, string _mediaSource, string _actionName, string _actionLink, string _reference,
            Dictionary<string, string[]> _properties, Action<FeedResult> _callback)
        {
            Action post = () => FB.FeedShare(_toId, ToUri(_link), _linkName, _linkCaption, _linkDescription, ToUri(_picture), _mediaSource,
                (IShareResult _result) => HandleFeedResult(_result, _callback));
            if (FB.IsInitialized)
            {
                post();
            }
            else
            {
                FB.Init(() => post());
            }
        }

        private static void HandleFeedResult(IShareResult _result, Action<FeedResult> _callback)
        {
            FailureReason reason = FailureReason.NoError;
            if (_result.Cancelled)
            {
                reason = FailureReason.CancelledByUser;
            }
            else if (!string.IsNullOrEmpty(_result.Error))
            {
                reason = FailureReason.Failed;
                Logger.Warning("Facebook feed post failed: " + _result.Error);
            }
            if (_callback != null)
            {
                _callback(new FeedResult(reason, _result.PostId));
            }
        }

        private static Uri ToUri(string _url)
        {
            Uri uri;
            return !string.IsNullOrEmpty(_url) && Uri.TryCreate(_url, UriKind.Absolute, out uri) ? uri : null;
        }
    }
}
