namespace ValleRia.StlAbstraction
{
	/// <summary>
	/// A folder on the device.
	/// </summary>
	public interface IDirectory
	{
		/// <summary>
		/// Full paths of the folders directly in this one; empty when it does not exist.
		/// </summary>
		string[] GetDirectories();
	}
}
