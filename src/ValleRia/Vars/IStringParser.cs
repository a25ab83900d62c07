namespace ValleRia.Vars {
    /// <summary>
    /// Parses vars from content text.
    /// </summary>
    public interface IStringParser : IParser {
        void ParseIntoVars(string _contentString, IMutableVars _vars);
    }
}
