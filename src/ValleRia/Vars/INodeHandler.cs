using System.Collections.Generic;

namespace ValleRia.Vars {
    /// <summary>
    /// Receives the nodes a vars parser reads, in document order: HandleNewNode when a node
    /// starts, HandleNodeComplete after its children.
    /// </summary>
    public interface INodeHandler {
        void HandleNewNode(string _nodeID, string _nodeType, string _nodeValue, IDictionary<string, object> _params, IMutableVars _vars);

        void HandleNodeComplete(string _nodeID, string _type);
    }
}
