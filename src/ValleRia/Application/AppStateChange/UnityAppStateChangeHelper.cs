/*
 * Lazily creates one shared helper that owns a GameObject named by kGameObject. That GameObject
 * carries a UnityAppStateChangeComponent, which relays Unity's focus and quit messages back to
 * this helper.
 */
using UnityEngine;

namespace ValleRia.Application.AppStateChange
{
    public class UnityAppStateChangeHelper : AbstractAppStateChangeHelper
    {
        /// <summary>
        /// GameObject
        /// </summary>
        public const string kGameObject = "UnityAppStateChangeHelper";

        private static UnityAppStateChangeHelper s_instance;

        private UnityAppStateChangeComponent m_component;

        #region Private: Constructor

        /// <summary>
        /// The component is pointed back at this instance, and DontDestroyOnLoad keeps the relay
        /// alive across scene loads; the private constructor leaves Instance as the only way to
        /// build the helper.
        /// </summary>
        private UnityAppStateChangeHelper()
        {
            GameObject go = new GameObject(kGameObject);
            m_component = go.AddComponent<UnityAppStateChangeComponent>();
            m_component.SetHandler(this);
            GameObject.DontDestroyOnLoad(go);
        }

        #endregion

        #region Public: Properties: static

        public static UnityAppStateChangeHelper Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new UnityAppStateChangeHelper();
                }
                return s_instance;
            }
        }

        #endregion
    }
}
