using System.Collections.Generic;

namespace Brimenex.Content.Core.Parser
{
    /// <summary>
    /// Turns the context object of one trait into its context info. The data comes as parsed
    /// JSON: objects as IDictionary&lt;string, object&gt;, arrays as IList&lt;object&gt;, numbers
    /// as long or double.
    /// </summary>
    public interface IContextParser
    {
        string Trait { get; }

        AbstractResourceContextInfo Parse(IDictionary<string, object> _data);
    }
}
