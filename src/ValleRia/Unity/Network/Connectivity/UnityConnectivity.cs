using UnityEngine;

namespace ValleRia.Unity.Network.Connectivity
{
	/// <summary>
	/// Unity side of connectivity detection: Init puts a ConnectivityFocusComponent on a
	/// persistent game object, so every registered detector checks again when the app regains
	/// focus (the connection may have changed meanwhile). Only the first call does anything.
	/// </summary>
	public static class UnityConnectivity
	{
		public const string kGameObject = "UnityConnectivity";

		private static ConnectivityFocusComponent s_component;

		public static void Init()
		{
			if (s_component != null)
			{
				return;
			}
			GameObject go = new GameObject(kGameObject);
			Object.DontDestroyOnLoad(go);
			s_component = go.AddComponent<ConnectivityFocusComponent>();
		}
	}
}
