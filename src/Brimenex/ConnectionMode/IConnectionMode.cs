namespace Brimenex.ConnectionMode
{
	/// <summary>
	/// Tells whether the client currently works online or offline.
	/// </summary>
	public interface IConnectionMode
	{
		AbstractConnectionMode.Mode Mode { get; }
	}
}
