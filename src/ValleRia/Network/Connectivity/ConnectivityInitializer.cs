namespace ValleRia.Network.Connectivity {
	/// <summary>
	/// Sets up the connectivity services that are shared by the whole application.
	/// </summary>
	public static class ConnectivityInitializer {
		private static ConnectivityStatusObserver s_statusObserver;

		/// <summary>
		/// Starts following the detectors of the DetectorLocator, those registered now and later;
		/// only the first call creates the observer.
		/// </summary>
		public static void CreateStatusObserver()
		{
			if(s_statusObserver == null)
			{
				s_statusObserver = new ConnectivityStatusObserver(DetectorLocator.Instance);
			}
		}
	}
}
