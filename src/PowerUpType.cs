/// <summary>
/// Power-up kinds; ExtraLife is pinned to 0, and BlockSwap follows as 1.
/// </summary>
public enum PowerUpType
{
    ExtraLife=0,
    BlockSwap
}
