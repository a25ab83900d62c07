/*
 * Hands out the directory factory of the platform; every platform here has System.IO, so it is
 * SystemDirectoryFactory, whose directories read the file system directly.
 */
namespace ValleRia.StlAbstraction
{
	public static class DirectoryFactoryMethod
	{
		private static IDirectoryFactory s_factory;

		public static IDirectoryFactory GetDirectoryFactory()
		{
			if (s_factory == null)
			{
				s_factory = new SystemDirectoryFactory();
			}
			return s_factory;
		}

		private class SystemDirectoryFactory : IDirectoryFactory
		{
			public IDirectory GetDirectoryInstance(string _path)
			{
				return new SystemDirectory(_path);
			}
		}

		private class SystemDirectory : IDirectory
		{
			private string m_path;

			public SystemDirectory(string _path)
			{
				m_path = _path;
			}

			public string[] GetDirectories()
			{
				if (!System.IO.Directory.Exists(m_path))
				{
					return new string[0];
				}
				return System.IO.Directory.GetDirectories(m_path);
			}
		}
	}
}
