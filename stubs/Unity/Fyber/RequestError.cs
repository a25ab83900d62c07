// Stand-in for the Fyber SDK's RequestError, reported by RequestFail.
namespace FyberPlugin
{
    public class RequestError
    {
        public RequestError(string _description)
        {
            Description = _description;
        }

        public string Description { get; private set; }
    }
}
