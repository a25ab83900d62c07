using System.Collections.Generic;

namespace ValleRia.Vars {
    /// <summary>
    /// Factory to with multiple children. Each child factory can parse it's own set of data.
    /// If none of the children can parse the object, it returns NULL.
    /// </summary>
    public class CompositeFactory : IVarEntryFactory {
        private IEnumerable<IVarEntryFactory> m_factories;

        public CompositeFactory(IEnumerable<IVarEntryFactory> _factories) {
            m_factories = _factories;
        }

        public object Create(string _varType, string _content, IDictionary<string, object> _params) {
            foreach (var factory in m_factories) {
                var created = factory.Create(_varType, _content, _params);
                if (created != null)
                    return created;
            }

            return null;
        }
    }
}
