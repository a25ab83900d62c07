using System;
using System.Collections.Generic;

namespace ValleRia.Sharing
{
    /// <summary>
    /// What is shared: named text fields ("to", "subject", "body", "link_name", "description", ...,
    /// each sharer reads the ones of its channel) and links. A field never set reads as empty.
    /// </summary>
    public class Message
    {
        private readonly Dictionary<string, string> m_fields = new Dictionary<string, string>();
        private readonly List<Uri> m_links = new List<Uri>();

        public Message()
        {
        }

        public string this[string _field]
        {
            get
            {
                string value;
                return m_fields.TryGetValue(_field, out value) && value != null ? value : string.Empty;
            }
            set { m_fields[_field] = value; }
        }

        public IList<Uri> Links
        {
            get { return m_links; }
        }

        public override string ToString()
        {
            List<string> fields = new List<string>();
            foreach (KeyValuePair<string, string> field in m_fields)
            {
                fields.Add(field.Key + "=" + field.Value);
            }
            return "[Message " + string.Join(", ", fields.ToArray()) + ", Links=" + m_links.Count + "]";
        }
    }
}
