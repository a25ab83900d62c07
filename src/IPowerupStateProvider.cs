/// <summary>
/// Power-up counts by type; Add's unsigned amount defaults to 1, and Consume reports a bool.
/// </summary>
public interface IPowerupStateProvider
{
    int Get(PowerUpType _type);
    void Set(PowerUpType _type, int _total);
    void Add(PowerUpType _type, uint _num = 1u);
    bool Consume(PowerUpType _type);
}
