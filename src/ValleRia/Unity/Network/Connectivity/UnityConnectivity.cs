using ValleRia.Application.AppStateChange;
using ValleRia.Application.AppStateChange.Events;
using ValleRia.Core;
using ValleRia.Events;
using ValleRia.Network.Connectivity;

namespace ValleRia.Unity.Network.Connectivity
{
	/// <summary>
	/// Unity side of connectivity detection: Init listens to the app state helper (SW.AppStateHelper),
	/// so every registered detector checks again when the app regains focus after having lost it
	/// (the connection may have changed meanwhile). Only the first call does anything.
	/// </summary>
	public static class UnityConnectivity
	{
		private static EventReceiver<AppStateUpdate> s_receiver;

		public static void Init()
		{
			if (s_receiver != null)
			{
				return;
			}
			bool lostFocus = false;
			s_receiver = new EventReceiver<AppStateUpdate>(_update => {
				if (_update.Status == AppStateChangeStatus.WillEnterBackground)
				{
					lostFocus = true;
				}
				else if (_update.Status == AppStateChangeStatus.DidEnterForeground && lostFocus)
				{
					lostFocus = false;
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
			});
			SW.AppStateHelper.AddListener(s_receiver);
		}
	}
}
