/*
 * Hands out the crypto provider factory of the platform: SystemCryptoServiceProviderFactory,
 * whose providers hash with System.Security.Cryptography.
 */
namespace ValleRia.StlAbstraction.Crypto
{
	public static class CryptoServiceProviderFactoryMethod
	{
		public static ICryptoServiceProviderFactory Create()
		{
			return new SystemCryptoServiceProviderFactory();
		}
	}
}
