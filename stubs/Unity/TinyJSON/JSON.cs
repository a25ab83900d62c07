// Stand-in for TinyJSON's JSON: Load hands the parsing on to System.Text.Json and wraps the result.
using System.Text.Json;

namespace TinyJSON
{
    public static class JSON
    {
        public static Variant Load(string _json)
        {
            using (JsonDocument doc = JsonDocument.Parse(_json))
            {
                return Variant.From(doc.RootElement.Clone());
            }
        }
    }
}
