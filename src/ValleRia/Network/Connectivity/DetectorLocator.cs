/*
 * Keeps one process-wide registry of broadcasting detectors keyed by string id and reports changes
 * as events. Instance creates the registry on first use. Adding under an id already in use
 * replaces the old detector, dispatching DetectorUnregistered for it and then DetectorRegistered
 * for the new one. Lookups of a missing id return null or the default value.
 */
using System.Collections.Generic;
using System.Linq;
using ValleRia.Events;
using ValleRia.Network.Connectivity.Events;

namespace ValleRia.Network.Connectivity {
	public class DetectorLocator : EventDispatcher {
		/// <summary>
		/// Generic detector ID - this means no specific requests, but provides a generic service for testing - e.g. Google's 204 detector
		/// </summary>
		public const string GENERIC_DETECTOR = "generic_detector";

		/// <summary>
		/// Backend detector ID - this means that requests will specifically ping backend service(s) or CDNs of the game
		/// </summary>
		public const string BACKEND_DETECTOR = "backend_detector";

		private static DetectorLocator s_instance;

		private IDictionary<string, IBroadcastingDetector> m_detectorsByID;

		private DetectorLocator()
		{
			m_detectorsByID = new Dictionary<string, IBroadcastingDetector>();
		}

		public static DetectorLocator Instance{
			get
			{
				if(s_instance == null)
				{
					s_instance = new DetectorLocator();
				}

				return s_instance;
			}
		}

		/// <summary>
		/// The existing check goes through GetDetector, so an id stored with a null detector is
		/// overwritten without an unregister event.
		/// </summary>
		public void AddDetector(string _id, IBroadcastingDetector _detector)
		{
			IBroadcastingDetector existing = GetDetector(_id);
			if(existing != null)
			{
				DispatchEvent(new DetectorUnregistered(_id, existing));
			}
			m_detectorsByID[_id] = _detector;
			DispatchEvent(new DetectorRegistered(_id, _detector));
		}

		public bool RemoveDetector(string _id)
		{
			IBroadcastingDetector existing = GetDetector(_id);
			if(existing != null)
			{
				DispatchEvent(new DetectorUnregistered(_id, existing));
			}
			// Removal happens after the event, so listeners still find the entry during it;
			// returns false when the id was not registered.
			return m_detectorsByID.Remove(_id);
		}

		public void AddGenericDetector(IBroadcastingDetector _detector)
		{
			AddDetector(GENERIC_DETECTOR, _detector);
		}

		public void AddBackendDetector(IBroadcastingDetector _detector)
		{
			AddDetector(BACKEND_DETECTOR, _detector);
		}

		public IBroadcastingDetector GetDetector(string _id)
		{
			return GetDetector<IBroadcastingDetector>(_id);
		}

		public T GetDetector<T>(string _id) where T : IBroadcastingDetector
		{
			IBroadcastingDetector detector;
			if(!m_detectorsByID.TryGetValue(_id, out detector))
			{
				return default(T);
			}
			// Throws InvalidCastException when the stored detector is not a T.
			return (T) detector;
		}

		public IBroadcastingDetector GetGenericDetector()
		{
			return GetDetector(GENERIC_DETECTOR);
		}

		public IBroadcastingDetector GetBackendDetector()
		{
			return GetDetector(BACKEND_DETECTOR);
		}

		public T GetGenericDetector<T>() where T : IBroadcastingDetector
		{
			return GetDetector<T>(GENERIC_DETECTOR);
		}

		public T GetBackendDetector<T>() where T : IBroadcastingDetector
		{
			return GetDetector<T>(BACKEND_DETECTOR);
		}

		public IList<string> RegisteredLocatorIDs{
			// Returns a copied list, so callers can add or remove detectors while iterating it.
			get{ return m_detectorsByID.Keys.ToList(); }
		}
	}
}
