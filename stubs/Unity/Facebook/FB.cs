// Stand-in for the Facebook SDK (FB): Init makes it ready; FeedShare posts nothing, logs the post
// and reports success with a new post ID.
using System;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        private static int s_posts;

        public static bool IsInitialized { get; private set; }

        public static void Init(Action _onInitComplete) {
            IsInitialized = true;
            Debug.Log("[Facebook] initialised");
            _onInitComplete();
        }

        public static void FeedShare(string _toId, Uri _link, string _linkName, string _linkCaption, string _linkDescription,
            Uri _picture, string _mediaSource, Action<IShareResult> _callback) {
            s_posts++;
            string _postId = "post_" + s_posts;
            Debug.Log("[Facebook] feed post " + _postId + (string.IsNullOrEmpty(_toId) ? string.Empty : " to " + _toId) + ": " + _linkName
                + " | " + _linkCaption + " | " + _linkDescription + " | link " + _link + " | picture " + _picture);
            _callback(new ShareResult(_postId));
        }
    }
}
