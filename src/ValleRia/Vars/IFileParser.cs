namespace ValleRia.Vars {
    /// <summary>
    /// Parses vars from the file at a path.
    /// </summary>
    public interface IFileParser : IParser {
        void ParseIntoVars(string _filepath, IMutableVars _vars);
    }
}
