namespace ValleRia.Vars {
    /// <summary>
    /// Vars with typed access to primitives and collections.
    /// </summary>
    public interface IStandardVars : IMutableVars, IPrimitiveVars, ICollectionVars {
    }
}
