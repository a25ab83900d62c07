/// <summary>
/// Picture size: Normal by default, or Large.
/// </summary>
public enum PicSize
{
    Normal = 0,
    Large = 1
}
