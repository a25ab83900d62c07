namespace Brimenex.Content.Core
{
    /// <summary>
    /// A media file that comes with a downloadable resource.
    /// </summary>
    public class ResourceMediaInfo
    {
        private string m_url;

        public ResourceMediaInfo(string _url)
        {
            m_url = _url;
        }

        public string Url { get { return m_url; } }
    }
}
