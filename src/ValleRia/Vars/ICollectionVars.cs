using System.Collections.Generic;

namespace ValleRia.Vars {
    /// <summary>
    /// Typed access to vars holding collections; null for missing ones.
    /// </summary>
    public interface ICollectionVars {
        IList<T> GetVars<T>(string _id);
    }
}
