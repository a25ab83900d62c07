namespace Brimenex.Core.Config
{
    public class RuntimeEnvironmentRecipe : AbstractConfigRecipe
    {
        public const string RuntimeEnvironmentKey = "runtime_environment";

        /// <summary>
        /// The runtime environment manager of Luminus, which takes the vars of each game state.
        /// </summary>
        public RuntimeEnvironmentRecipe()
        {
            m_container[RuntimeEnvironmentKey] = new ComposableConfigContainer.Creator((container, parameters) =>
            {
                return Luminus.Instance.RuntimeEnvMgr;
            });
        }
    }
}
