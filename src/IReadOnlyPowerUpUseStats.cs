/// <summary>
/// Read-only count of how often each power-up type has been used.
/// </summary>
public interface IReadOnlyPowerUpUseStats
{
    int GetTotalUses(PowerUpType _type);
}
