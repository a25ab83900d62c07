namespace ValleRia.Vars {
    /// <summary>
    /// What a vars parser reads: content text, a stream, a file path or a source of its own kind.
    /// </summary>
    public enum ParsingSourceType {
        ContentString,
        ContentStream,
        FilePath,
        Custom
    }
}
