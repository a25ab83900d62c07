// Stand-in for TinyJSON's Variant: one parsed JSON value (a System.Text.Json element); objects come
// as ProxyObject. A string converts to its text, any other value to its JSON text.
using System;
using System.Text.Json;

namespace TinyJSON
{
    public class Variant
    {
        protected readonly JsonElement m_element;

        protected Variant(JsonElement _element)
        {
            m_element = _element;
        }

        public static Variant From(JsonElement _element)
        {
            if (_element.ValueKind == JsonValueKind.Object)
            {
                return new ProxyObject(_element);
            }
            return new Variant(_element);
        }

        public virtual Variant this[string _key]
        {
            get { throw new InvalidCastException("JSON value is not an object: " + m_element.ValueKind); }
        }

        public override string ToString()
        {
            if (m_element.ValueKind == JsonValueKind.String)
            {
                return m_element.GetString();
            }
            return m_element.GetRawText();
        }

        public static explicit operator string(Variant _variant)
        {
            return _variant == null ? null : _variant.ToString();
        }
    }
}
