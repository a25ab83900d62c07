/// <summary>
/// Abstract class for for sharing native file.
/// </summary>
public abstract class AbtractNativeSharer
{
    private SharingInfo m_info;
    
    public AbtractNativeSharer(SharingInfo _info)
    {
        m_info = _info;
    }

    public abstract void Share();

    protected SharingInfo Info { get { return m_info; } }
}
