namespace ValleRia.StlAbstraction
{
	/// <summary>
	/// The folder operations the framework uses, over System.IO.Directory (see File).
	/// </summary>
	public static class Directory
	{
		public static bool Exists(string _path)
		{
			return System.IO.Directory.Exists(_path);
		}

		public static void CreateDirectory(string _path)
		{
			System.IO.Directory.CreateDirectory(_path);
		}

		/// <summary>
		/// Full paths of the files directly in the folder.
		/// </summary>
		public static string[] GetFiles(string _path)
		{
			return System.IO.Directory.GetFiles(_path);
		}
	}
}
