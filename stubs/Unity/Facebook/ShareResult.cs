// Stand-in for the Facebook SDK's share result: a post made.
namespace Facebook.Unity
{
    internal class ShareResult : IShareResult
    {
        public ShareResult(string _postId) {
            PostId = _postId;
        }

        public bool Cancelled { get { return false; } }
        public string Error { get { return null; } }
        public string PostId { get; private set; }
    }
}
