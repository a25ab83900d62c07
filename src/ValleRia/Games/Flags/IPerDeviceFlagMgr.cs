namespace ValleRia.Games.Flags
{
    /// <summary>
    /// Flags that belong to the device rather than to the player's account.
    /// </summary>
    public interface IPerDeviceFlagMgr : IFlagMgr
    {
    }
}
