namespace Brimenex.Resources
{
	/// <summary>
	/// Anything that is identified by a resource name.
	/// </summary>
	public interface IResource
	{
		string Name { get; }
	}
}
