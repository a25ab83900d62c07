// Stand-in for the native popups plug-in's MNDialogResult: the button a popup was closed with.
public enum MNDialogResult
{
    YES,
    NO,
    RATED,
    REMIND,
    DECLINED
}
