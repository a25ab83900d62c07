/*
 * Turns each node into a var by asking the factory for an object of the node's type and storing it
 * under the node's id; with BaseVars a repeated id replaces the earlier value.
 */
using System;
using System.Collections.Generic;

namespace ValleRia.Vars {
    public class StandardNodeHandler : INodeHandler {
        private IVarEntryFactory m_factory;

        public StandardNodeHandler(IVarEntryFactory _factory) {
            m_factory = _factory;
        }

        public void HandleNewNode(string _nodeID, string _nodeType, string _nodeValue, IDictionary<string, object> _params, IMutableVars _vars) {
            var created = m_factory.Create(_nodeType, _nodeValue, _params);
            if (created != null) {
                _vars.AddVar(_nodeID, created);
            } else {
                // A type the factory doesn't recognise stops parsing with this exception rather
                // than being skipped.
                throw new NotSupportedException("Vars with type=" + _nodeType + " are not supported, id=" + _nodeID);
            }
        }

        public void HandleNodeComplete(string _nodeID, string _type) {
            // NOOP
        }
    }
}
