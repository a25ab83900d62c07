/*
 * Parses an XML string into vars by walking the document depth-first and reporting each element
 * below the root to the node handler. Each such element gives its name as the var type, its inner
 * text as content, its attributes as parameters and its "id" attribute as the var id, and
 * completion is reported after all its children, which lets handlers scope state such as domain
 * prefixes.
 */
using System.Collections.Generic;
using System.Xml;

namespace ValleRia.Vars {
    public class XMLVarsParser : AbstractVarsParser, IStringParser {
        public const string kNodeVarID = "id";

        public XMLVarsParser(INodeHandler _handler) : base(_handler) {

        }

        public XMLVarsParser(IVarEntryFactory _factory) : base(_factory) {

        }

        public override ParsingSourceType SourceType {
            get {
                return ParsingSourceType.ContentString;
            }
        }

        public void ParseIntoVars(string _contentString, IMutableVars _vars) {
            var xml = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the document are not
            // fetched.
            xml.XmlResolver = null;
            xml.LoadXml(_contentString);
            ParseXML(xml, _vars);
        }

        private void ParseXML(XmlDocument _xml, IMutableVars _vars) {
            HandleNode(_xml, _vars);
        }

        private void HandleNode(XmlNode _node, IMutableVars _vars) {
            // Text, whitespace, comments and other non-element nodes are skipped.
            if (_node.NodeType != XmlNodeType.Element && _node.NodeType != XmlNodeType.Document)
                return;

            string name = _node.Name;
            // InnerText joins the text of all descendants, so a container element's value is its
            // children's text run together.
            string val  = _node.InnerText;
            var attrs   = GetAttributeDic(_node.Attributes);
            string id   = GetNodeID(attrs);

            // The document node and root element are walked but not reported; for <vars><int
            // id="a">5</int></vars> only ("a", "int", "5") reaches the handler.
            bool hasSignificance = _node.NodeType != XmlNodeType.Document && _node.ParentNode.NodeType != XmlNodeType.Document;

            if (hasSignificance) {
                NodeHandler.HandleNewNode(id, name, val, attrs, _vars);
            }

            if (_node.HasChildNodes) {
                for (int i = 0; i < _node.ChildNodes.Count; i++) {
                    var childNode = _node.ChildNodes[i];
                    HandleNode(childNode, _vars);
                }
            }

            if (hasSignificance) {
                NodeHandler.HandleNodeComplete(id, name);
            }
        }

        private IDictionary<string, object> GetAttributeDic(XmlAttributeCollection _col) {
            var ret = new Dictionary<string, object>();
            if (_col == null)
                return ret;

            for (int i = 0; i < _col.Count; i++) {
                var attr = _col[i];
                ret.Add(attr.Name, attr.InnerText);
            }

            return ret;
        }

        private string GetNodeID(IDictionary<string, object> _params) {
            object varID;
            // A node without "id" passes a null id; the id attribute also stays in the parameter
            // dictionary.
            if (!_params.TryGetValue(kNodeVarID, out varID))
                varID = null;

            return varID as string;
        }
    }
}
