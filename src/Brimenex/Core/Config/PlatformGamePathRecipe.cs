/*
 * Stores the platform ID, game ID and writable path as plain values under ComposableConfig's keys,
 * where they are returned exactly as given.
 */
namespace Brimenex.Core.Config
{
    public class PlatformGamePathRecipe : AbstractConfigRecipe
    {
        public PlatformGamePathRecipe(string _platform, string _game, string _writablePath)
        {
            m_container[ComposableConfig.PlatformIdKey] = _platform;
            m_container[ComposableConfig.GameIdKey] = _game;
            m_container[ComposableConfig.WritablePathKey] = _writablePath;
        }
    }
}
