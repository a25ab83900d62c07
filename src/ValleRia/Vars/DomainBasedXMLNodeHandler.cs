/*
 * Prefixes var ids with the names of enclosing "domain" nodes, so one XML tree can hold vars with
 * the same id under different domains. Two parallel lists act as stacks: each domain node pushes
 * its id and its "delimiter" attribute (default "_"), and completion of a domain node pops both,
 * which relies on the parser reporting completion after a node's children. "region" nodes are
 * ignored, and any other node goes to a StandardNodeHandler with the rendered prefix put before
 * its id.
 */
using System.Collections.Generic;
using System.Text;

namespace ValleRia.Vars {
    public class DomainBasedXMLNodeHandler : INodeHandler {
        private const string DEFAULT_DOMAIN = "";
        private const string DEFAULT_DELIMITER = "_";

        private const string kDomain = "domain";
        private const string kRegion = "region";
        private const string kDomainDelimiter = "delimiter";

        private StandardNodeHandler m_standardHandler;

        private IList<string> m_currentDomains;
        private IList<string> m_currentDelimiters;

        public DomainBasedXMLNodeHandler(IVarEntryFactory _factory) {
            m_standardHandler = new StandardNodeHandler(_factory);

            m_currentDomains    = new List<string>();
            m_currentDelimiters = new List<string>();
        }

        public void HandleNewNode(string _nodeID, string _nodeType, string _nodeValue, IDictionary<string, object> _params, IMutableVars _vars) {
            if (_nodeType == kDomain) {
                // The domain node itself is not stored as a var; its value is ignored.
                HandleNewDomain(_nodeID, _params);
            } else if (_nodeType == kRegion) {
                // NOOP
            } else {
                HandleNode(_nodeID, _nodeType, _nodeValue, _params, _vars);
            }
        }

        public void HandleNodeComplete(string _nodeID, string _type) {
            if (_type == kDomain) {
                HandleDomainComplete();
            }
        }

        private void HandleNewDomain(string _domain, IDictionary<string, object> _params) {
            AddDomain(_domain);
            CheckAddDelimiter(_params);
        }

        private void HandleDomainComplete() {
            RemoveDomain();
            RemoveDelimiter();
        }

        /// <summary>
        /// For example inside &lt;domain id="ui" delimiter="."&gt; and a nested &lt;domain
        /// id="menu"&gt;, a node with id "width" is stored as "ui.menu_width".
        /// </summary>
        private void HandleNode(string _nodeID, string _nodeType, string _nodeValue, IDictionary<string, object> _params, IMutableVars _vars) {            
            m_standardHandler.HandleNewNode(RenderedDomain + _nodeID, _nodeType, _nodeValue, _params, _vars);
        }

        private void AddDomain(string _domain) {
            m_currentDomains.Add(_domain);
        }

        private void RemoveDomain() {
            if (m_currentDomains.Count > 0)
                m_currentDomains.RemoveAt(m_currentDomains.Count - 1);
        }

        private void CheckAddDelimiter(IDictionary<string, object> _params) {
            object delimiter;
            if (!_params.TryGetValue(kDomainDelimiter, out delimiter))
                delimiter = DEFAULT_DELIMITER;

            // A non-string delimiter value throws InvalidCastException here; attribute values from
            // the XML parser are strings.
            AddDelimiter((string)delimiter);
        }

        private void AddDelimiter(string _delimiter) {
            m_currentDelimiters.Add(_delimiter);
        }

        private void RemoveDelimiter() {
            if (m_currentDelimiters.Count > 0)
                m_currentDelimiters.RemoveAt(m_currentDelimiters.Count - 1);
        }

        /// <summary>
        /// Push and pop are paired, so both lists have the same length; a domain with a null id
        /// still contributes its delimiter, because appending a null string adds nothing.
        /// </summary>
        private string RenderedDomain {
            get {
                var builder = new StringBuilder();
                for (int i = 0; i < m_currentDomains.Count; i++) {
                    builder.Append(m_currentDomains[i]);
                    builder.Append(m_currentDelimiters[i]);
                }
                return builder.ToString();
            }
        }
    }
}
