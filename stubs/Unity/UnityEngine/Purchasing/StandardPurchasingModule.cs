// Stand-in for Unity IAP's StandardPurchasingModule: the store module a ConfigurationBuilder uses.
namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule s_instance = new StandardPurchasingModule();

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return s_instance;
        }
    }
}
