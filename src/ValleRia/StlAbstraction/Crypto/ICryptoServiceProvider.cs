using System.IO;

namespace ValleRia.StlAbstraction.Crypto
{
	/// <summary>
	/// The hash functions the framework uses.
	/// </summary>
	public interface ICryptoServiceProvider
	{
		/// <summary>
		/// MD5 hash of the stream's content from its current position to the end.
		/// </summary>
		byte[] MD5ComputeHash(Stream _stream);
	}
}
