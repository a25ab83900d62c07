using System.IO;

namespace ValleRia.StlAbstraction
{
	/// <summary>
	/// The file operations the framework uses, kept behind one class so that a platform whose
	/// standard library lacks them can supply its own; here they go to System.IO.File.
	/// </summary>
	public static class File
	{
		public static bool Exists(string _path)
		{
			return System.IO.File.Exists(_path);
		}

		public static string ReadAllText(string _path)
		{
			return System.IO.File.ReadAllText(_path);
		}

		public static void WriteAllText(string _path, string _contents)
		{
			System.IO.File.WriteAllText(_path, _contents);
		}

		public static Stream Create(string _path)
		{
			return System.IO.File.Create(_path);
		}

		public static void Delete(string _path)
		{
			System.IO.File.Delete(_path);
		}

		public static void Copy(string _source, string _destination, bool _overwrite)
		{
			System.IO.File.Copy(_source, _destination, _overwrite);
		}

		public static void Move(string _source, string _destination)
		{
			System.IO.File.Move(_source, _destination);
		}
	}
}
