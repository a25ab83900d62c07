using System.Collections.Generic;
using ValleRia.Logging;

namespace Brimenex.Content.Core.Parser
{
    /// <summary>
    /// The context parsers by trait. The config starts it with the standard parsers and a game
    /// adds its own (offers ...). GameResourceParser asks it for every context of a resource.
    /// </summary>
    public class ContextParserMgr
    {
        private Dictionary<string, IContextParser> m_parsers;

        public ContextParserMgr(IEnumerable<IContextParser> _parsers)
        {
            m_parsers = new Dictionary<string, IContextParser>();
            foreach (IContextParser parser in _parsers)
            {
                RegisterParser(parser);
            }
        }

        /// <summary>
        /// A later parser for the same trait replaces the earlier one.
        /// </summary>
        public void RegisterParser(IContextParser _parser)
        {
            m_parsers[_parser.Trait] = _parser;
        }

        /// <summary>
        /// Parses the context object of one trait, or returns null when no parser knows the trait.
        /// </summary>
        public AbstractResourceContextInfo Parse(string _trait, IDictionary<string, object> _data)
        {
            IContextParser parser;
            if (!m_parsers.TryGetValue(_trait, out parser))
            {
                Logger.Warning("No context parser for trait '" + _trait + "', its context is skipped.");
                return null;
            }
            return parser.Parse(_data ?? new Dictionary<string, object>());
        }
    }
}
