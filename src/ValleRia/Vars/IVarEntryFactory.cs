using System.Collections.Generic;

namespace ValleRia.Vars {
    /// <summary>
    /// Creates the value of a var from its type name, its text content and its parameters;
    /// null when the factory does not know the type.
    /// </summary>
    public interface IVarEntryFactory {
        object Create(string _varType, string _content, IDictionary<string, object> _params);
    }
}
