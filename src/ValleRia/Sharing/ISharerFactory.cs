namespace ValleRia.Sharing
{
    /// <summary>
    /// Gives the sharer of a channel by its name ("email", "facebook", ...).
    /// </summary>
    public interface ISharerFactory
    {
        /// <returns>The sharer, or null when the channel has none.</returns>
        ISharer GetSharer(string _service);
    }
}
