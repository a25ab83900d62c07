using System.IO;

namespace ValleRia.Vars {
    /// <summary>
    /// Parses vars from a stream.
    /// </summary>
    public interface IStreamParser : IParser {
        void ParseIntoVars(Stream _stream, IMutableVars _vars);
    }
}
