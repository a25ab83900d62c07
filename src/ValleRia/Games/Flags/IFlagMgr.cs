namespace ValleRia.Games.Flags
{
    /// <summary>
    /// Named on/off flags (e.g. tutorial sections seen); a flag never set is off.
    /// </summary>
    public interface IFlagMgr
    {
        bool GetFlag(string _flag);

        void SetFlagValue(string _flag, bool _value);

        void SetFlagTrue(string _flag);
    }
}
