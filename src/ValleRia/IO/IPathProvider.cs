namespace ValleRia.IO
{
	/// <summary>
	/// Provides a folder path that may change while the application runs; users read Path each
	/// time they need it.
	/// </summary>
	public interface IPathProvider
	{
		string Path { get; }
	}
}
