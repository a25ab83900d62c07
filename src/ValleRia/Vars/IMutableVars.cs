namespace ValleRia.Vars {
    /// <summary>
    /// A container of vars (typed settings) by id, which vars can be added to and removed from.
    /// </summary>
    public interface IMutableVars {
        object GetVar(string _id);

        object GetVar(string _id, object _fallback);

        T GetVar<T>(string _id);

        bool VarExists(string _id);

        void AddVar(string _id, object _var);

        bool RemoveVar(string _id);
    }
}
