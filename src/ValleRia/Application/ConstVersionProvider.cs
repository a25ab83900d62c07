namespace ValleRia.Application
{
    /// <summary>
    /// Version provider that returns the version it was given.
    /// </summary>
    public class ConstVersionProvider : IVersionProvider
    {
        private string m_version;

        public ConstVersionProvider(string _version)
        {
            m_version = _version;
        }

        public string Version
        {
            get { return m_version; }
        }
    }
}
