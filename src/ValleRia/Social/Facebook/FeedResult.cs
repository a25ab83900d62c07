/*
 * Result of a feed post as FBHelper builds it. FailureReason is NoError, CancelledByUser or
 * Failed, and PostID is taken from the SDK result whatever the reason.
 */
namespace ValleRia.Social.Facebook
{
    /// <summary>
    /// Outcome of a feed post (FBHelper.Feed).
    /// </summary>
    public class FeedResult
    {
        public readonly FailureReason FailureReason;
        public readonly string PostID;

        public FeedResult(FailureReason _failureReason, string _postID)
        {
            FailureReason = _failureReason;
            PostID = _postID;
        }

        public override string ToString()
        {
            return string.Format("[FeedResult: FailureReason={0}, PostID={1}]", FailureReason, PostID);
        }
    }
}
