using System.Collections.Generic;

namespace ValleRia.Vars {
    /// <summary>
    /// A standard. Most used. factory. It incorporates primitives and collections.
    /// </summary>
    public class StandardFactory : CompositeFactory {
        public StandardFactory() : base(new List<IVarEntryFactory>() {
            new PrimitiveFactory(),
            new CollectionFactory()
        }) {
        }
    }
}
