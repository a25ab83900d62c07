/*
 * Adds list retrieval to a decorated store: GetVars returns the value under an id cast to
 * IList<T>, or null when the id is absent.
 */
using System.Collections.Generic;

namespace ValleRia.Vars {
    public class CollectionVars : DecoratedVars, ICollectionVars {
        public CollectionVars(IMutableVars _vars) : base(_vars) {

        }

        public IList<T> GetVars<T>(string _id) {
            return GetVar<IList<T>>(_id, (IList<T>)null);
        }
    }
}
