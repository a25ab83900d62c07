/// <summary>
/// Why price info is requested, naming the screen or situation that asked for it.
/// </summary>
public enum PriceInfoRequestReasonCode
{
    COMPULSORY,
    RESTARTED_GAME,
    VOUCHER_SCREEN,
    RESTART_SCREEN,
    RESUME_SCREEN,
    IAP_VIEW,
}
