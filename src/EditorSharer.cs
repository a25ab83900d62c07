using ValleRia.Logging;

/// <summary>
/// This sharer is used when we are in the editor, because in the editor, the sharing
/// is not supported.
/// </summary>
public class EditorSharer : AbtractNativeSharer
{
    public EditorSharer(SharingInfo _info) : base (_info) {}

    public override void Share()
    {
        SWLogger.Notice("Native sharing is not supported on the Editor. This is the sharing information: " + Info);
    }
}
