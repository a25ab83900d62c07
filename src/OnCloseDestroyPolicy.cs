/// <summary>
/// Whether closing a panel destroys it or only disables it.
/// </summary>
public enum OnCloseDestroyPolicy
{
    Destroy = 0,
    Disable = 1
}
