// Stand-in for TinyJSON's ProxyObject: a parsed JSON object, read by key.
using System.Collections.Generic;
using System.Text.Json;

namespace TinyJSON
{
    public class ProxyObject : Variant
    {
        public ProxyObject(JsonElement _element) : base(_element)
        {
        }

        public bool ContainsKey(string _key)
        {
            JsonElement value;
            return m_element.TryGetProperty(_key, out value);
        }

        public override Variant this[string _key]
        {
            get
            {
                JsonElement value;
                if (!m_element.TryGetProperty(_key, out value))
                {
                    throw new KeyNotFoundException(_key);
                }
                // Wraps a fresh Variant each read; TinyJSON returns one stored when parsing.
                return From(value);
            }
        }
    }
}
