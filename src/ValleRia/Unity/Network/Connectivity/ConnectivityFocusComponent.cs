using UnityEngine;
using ValleRia.Network.Connectivity;

namespace ValleRia.Unity.Network.Connectivity
{
	/// <summary>
	/// Starts a detection on every detector of the DetectorLocator when the app gains focus
	/// after having lost it.
	/// </summary>
	public class ConnectivityFocusComponent : MonoBehaviour
	{
		private bool m_lostFocus;

		private void OnApplicationFocus(bool _gainedFocus)
		{
			if (!_gainedFocus)
			{
				m_lostFocus = true;
				return;
			}
			if (!m_lostFocus)
			{
				return;
			}
			m_lostFocus = false;
			DetectorLocator locator = DetectorLocator.Instance;
			foreach (string id in locator.RegisteredLocatorIDs)
			{
				IBroadcastingDetector detector = locator.GetDetector(id);
				if (detector != null)
				{
					detector.DetectNow();
				}
			}
		}
	}
}
