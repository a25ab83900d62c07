// Stand-in for Unity's TextAsset: the contents of a data file from Resources/.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_bytes;

        internal TextAsset(byte[] _bytes) {
            m_bytes = _bytes;
        }

        /// <summary>The bytes as UTF-8 text, without a byte order mark.</summary>
        public string text { get { return Encoding.UTF8.GetString(m_bytes).TrimStart('\uFEFF'); } }

        public override string ToString() {
            return text;
        }
    }
}
