/*
 * Base for parsers that hold the node handler receiving each parsed entry; subclasses state
 * through SourceType which form of source they take.
 */
namespace ValleRia.Vars {
    public abstract class AbstractVarsParser : IParser {
        private INodeHandler m_handler;

        public AbstractVarsParser(INodeHandler _handler) {
            m_handler = _handler;
        }

        /// <summary>
        /// Wraps the factory in a StandardNodeHandler, so nodes are stored under their own ids with
        /// no prefixing.
        /// </summary>
        public AbstractVarsParser(IVarEntryFactory _factory) {
            m_handler = new StandardNodeHandler(_factory);
        }

        public INodeHandler NodeHandler {
            get {
                return m_handler;
            }
        }

        public abstract ParsingSourceType SourceType { get; }

        public virtual string CustomSourceTypeID {
            get {
                return null;
            }
        }
    }
}
