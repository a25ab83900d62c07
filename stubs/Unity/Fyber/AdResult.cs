// Stand-in for the Fyber SDK's AdResult: the outcome of a shown ad, reported by AdFinished.
namespace FyberPlugin
{
    public class AdResult
    {
        public AdResult(AdFormat _format, AdStatus _status, string _message)
        {
            AdFormat = _format;
            Status = _status;
            Message = _message;
        }

        public AdFormat AdFormat { get; private set; }
        public AdStatus Status { get; private set; }
        public string Message { get; private set; }
    }
}
