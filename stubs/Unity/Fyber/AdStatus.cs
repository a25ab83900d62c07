// Stand-in for the Fyber SDK's AdStatus: how a shown ad ended.
namespace FyberPlugin
{
    public enum AdStatus
    {
        OK,
        Error
    }
}
