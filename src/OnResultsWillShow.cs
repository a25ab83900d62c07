/// <summary>
/// Parameterless signature for handlers run before the results are shown.
/// </summary>
public delegate void OnResultsWillShow();
