// Stand-in for the Fyber SDK's FyberLogger: switches the stand-in's own log lines.
namespace FyberPlugin
{
    public static class FyberLogger
    {
        public static void EnableLogging(bool _enabled)
        {
            Enabled = _enabled;
        }

        internal static bool Enabled { get; private set; }
    }
}
