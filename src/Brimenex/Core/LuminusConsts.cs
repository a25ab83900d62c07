/*
 * Holds one shared string constant for use as a key name.
 */
namespace Brimenex.Core
{
    public class LuminusConsts
    {
        public const string kSaveLastUserToken = "brimenex_last_user_token";
    }
}
