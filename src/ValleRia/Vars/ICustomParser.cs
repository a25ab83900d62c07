namespace ValleRia.Vars {
    /// <summary>
    /// A parser for sources of its own kind (see IParser.CustomSourceTypeID), run by a content
    /// loader that overrides ParseCustom.
    /// </summary>
    public interface ICustomParser : IParser {
    }
}
