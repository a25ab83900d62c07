/// <summary>
/// Four follow-up choices; DoNothing is first, so an unset value means it.
/// </summary>
public enum AccountLoginResultAction
{
    DoNothing,
    StartDailyBoostImmediately,
    AskToStartDailyBoost,
    ShowAccountBenefits
}
