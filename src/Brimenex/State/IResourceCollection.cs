namespace Brimenex.State
{
	/// <summary>
	/// A set of named resource amounts: a user state, a diff, a cost or a worth. Rules read and
	/// change user states through it.
	/// </summary>
	public interface IResourceCollection
	{
		string[] GetAllResourceNames();
		UserResourceSnip GetResource(string _resourceName);
		bool HasResource(string _resourceName);
		int GetResourceCount(string _resourceName);
		int AddResourceCount(string _resourceName, int _addCount);
		bool IsEmpty();
	}
}
