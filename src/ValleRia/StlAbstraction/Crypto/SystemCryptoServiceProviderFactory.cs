/*
 * Each Create returns a new provider. Its MD5ComputeHash creates a new MD5 object on every call
 * and disposes it afterwards, returning the 16-byte hash of the stream from its current position
 * to the end.
 */
using System.IO;
using System.Security.Cryptography;

namespace ValleRia.StlAbstraction.Crypto
{
	/// <summary>
	/// Creates crypto providers backed by System.Security.Cryptography.
	/// </summary>
	public class SystemCryptoServiceProviderFactory : ICryptoServiceProviderFactory
	{
		public ICryptoServiceProvider Create()
		{
			return new SystemCryptoServiceProvider();
		}

		private class SystemCryptoServiceProvider : ICryptoServiceProvider
		{
			public byte[] MD5ComputeHash(Stream _stream)
			{
				using (MD5 md5 = MD5.Create())
				{
					return md5.ComputeHash(_stream);
				}
			}
		}
	}
}
