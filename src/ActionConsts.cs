/// <summary>
/// A single shared name constant whose value compiles into every use.
/// </summary>
public static class ActionConsts
{
    public const string kNameLoadingIndicator = "LoadingIndicator";
}
