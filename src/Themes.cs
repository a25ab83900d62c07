/// <summary>
/// Theme names as string constants; the _1950s and _1960s identifiers start with an underscore
/// because C# names cannot begin with a digit, while their values do begin with one.
/// </summary>
public static class Themes
{
    public const string Chocolate1 = "Chocolate1";
    public const string Chocolate2 = "Chocolate2";

    public const string Plain = "Plain";
    public const string Patterned1 = "Patterned1";
    public const string Embossed = "Embossed";
    public const string Stripes = "Stripes";

    public const string _1950s = "1950s";
    public const string _1960s = "1960s";
    public const string FamousPaintings1 = "FamousPaintings1";
    public const string FamousPaintings2 = "FamousPaintings2";
    public const string FamousPaintings3 = "FamousPaintings3";
    public const string FamousPaintings4 = "FamousPaintings4";
    public const string FamousPaintings5 = "FamousPaintings5";
}
