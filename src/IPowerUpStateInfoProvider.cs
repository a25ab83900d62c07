/// <summary>
/// Supplies the current power-up state, one of the providers taken by Save.
/// </summary>
public interface IPowerUpStateInfoProvider
{
    IPowerUpState GetPowerupState();
}
