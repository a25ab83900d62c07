using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ValleRia.IO
{
	/// <summary>
	/// Path helpers over System.IO.Path.
	/// </summary>
	public static class PathUtils
	{
		/// <summary>
		/// Joins the parts with the platform's separator; a rooted part restarts the path.
		/// </summary>
		public static string Combine(params string[] _parts)
		{
			return Path.Combine(_parts);
		}

		/// <summary>
		/// Names (without folder) of the files directly in the folder, leaving out hidden files
		/// (names starting with '.'). Empty when the folder does not exist.
		/// </summary>
		public static IEnumerable<string> GetRegularFileNamesInDirectory(string _path)
		{
			if (!Directory.Exists(_path))
			{
				return new List<string>();
			}
			return Directory.GetFiles(_path).Select(x => Path.GetFileName(x)).Where(x => !x.StartsWith(".")).ToList();
		}

		/// <summary>
		/// A file name for any text: letters, digits, '-', '_' and '.' (not leading) stay, every
		/// other character becomes '%' and its UTF-8 bytes in hex, so distinct texts give
		/// distinct names. FromFileName gives the text back.
		/// </summary>
		public static string ToFileName(string _text)
		{
			var builder = new StringBuilder();
			foreach (char c in _text)
			{
				if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || (c == '.' && builder.Length > 0))
				{
					builder.Append(c);
				}
				else
				{
					foreach (byte b in Encoding.UTF8.GetBytes(c.ToString()))
					{
						builder.Append('%').Append(b.ToString("X2"));
					}
				}
			}
			return builder.ToString();
		}

		public static string FromFileName(string _fileName)
		{
			return Uri.UnescapeDataString(_fileName);
		}
	}
}
