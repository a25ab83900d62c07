namespace Brimenex.Resources
{
	/// <summary>
	/// Read access to the resource catalogue, as rules use it.
	/// </summary>
	public interface IResourceMgr
	{
		GameResource GetResource(string _resourceID);
	}
}
