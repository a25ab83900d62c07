using ValleRia.PersistentStorage;

namespace ValleRia.Games.Flags
{
    /// <summary>
    /// Keeps flags in a persistent storage of the device, each as 1 or 0 under its name with the
    /// prefix "flags.".
    /// </summary>
    public class PersistentStorageBasedFlagMgr : IPerDeviceFlagMgr
    {
        private const string kPrefix = "flags.";

        private IPersistentStorage m_storage;

        public PersistentStorageBasedFlagMgr(IPersistentStorage _storage)
        {
            m_storage = _storage;
        }

        public bool GetFlag(string _flag)
        {
            return m_storage.Get<int>(kPrefix + _flag, 0) != 0;
        }

        public void SetFlagValue(string _flag, bool _value)
        {
            m_storage.Set(kPrefix + _flag, _value ? 1 : 0);
        }

        public void SetFlagTrue(string _flag)
        {
            SetFlagValue(_flag, true);
        }
    }
}
