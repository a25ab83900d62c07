namespace ValleRia.StlAbstraction
{
	/// <summary>
	/// Creates IDirectory instances for paths.
	/// </summary>
	public interface IDirectoryFactory
	{
		IDirectory GetDirectoryInstance(string _path);
	}
}
