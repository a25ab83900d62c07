/*
 * Creates hash providers; CryptoServiceProviderFactoryMethod hands out the platform's
 * implementation.
 */
namespace ValleRia.StlAbstraction.Crypto
{
	public interface ICryptoServiceProviderFactory
	{
		ICryptoServiceProvider Create();
	}
}
