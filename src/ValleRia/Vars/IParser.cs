namespace ValleRia.Vars {
    /// <summary>
    /// A vars parser; the content loader prepares each source for its SourceType.
    /// </summary>
    public interface IParser {
        ParsingSourceType SourceType { get; }

        /// <summary>
        /// Names the kind of source of a Custom parser.
        /// </summary>
        string CustomSourceTypeID { get; }
    }
}
