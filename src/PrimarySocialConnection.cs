/// <summary>
/// The player's main social login, with NoConnection as the zero default.
/// </summary>
public enum PrimarySocialConnection
{
    NoConnection = 0,
    Facebook = 1,
    Google = 2
}
