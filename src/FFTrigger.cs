/// <summary>
/// Trigger sources: the hardware back button or a tap.
/// </summary>
public enum FFTrigger
{
    HardwareBackButton,
    Tap
}
