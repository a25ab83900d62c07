/*
 * Builds ready-to-use connectivity detectors and holds the process-wide default timings they use.
 * Raw creators pair an asynchronous request executor with a status or body inspector for one URL.
 * MakeStandard then wraps any detector in a hard timeout, a redetection schedule and a
 * broadcasting layer, from the inside out, and triggers a first detection. The three default
 * intervals are kept consistent with each other: setting one can change the others, and
 * MakeStandard applies the same adjustment to supplied values, logging an error when it has to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using ValleRia.Logging;
using ValleRia.Tick;

namespace ValleRia.Network.Connectivity {
	/// <summary>
	/// Static utility helper for creation of detector objects and sets
	/// </summary>
	public static class DetectorFactory {
		/// <summary>
		/// Default detection interval for continuous detectors in seconds
		/// </summary>
		public const float DEFAULT_REDETECTION_INTERVAL_SEC = 30f;

		/// <summary>
		/// Default update interval for broadcasting detectors in seconds
		/// </summary>
		public const float DEFAULT_UPDATE_INTERVAL_SEC = 1f;

		/// <summary>
		/// Default timeout for timeout detectors in seconds
		/// </summary>
		public const float DEFAULT_TIMEOUT_SEC = 8f;

		/// <summary>
		/// The defaults of 30, 1 and 8 seconds already have redetection no smaller than update or
		/// timeout, so this normalization changes nothing. It keeps the stored values consistent if
		/// the constants change.
		/// </summary>
		static DetectorFactory()
		{
			SecureDefaultURLsOnIOS = true;
			AlwaysSecureDefaultURLs = false;
			s_redetectionIntervalSec = DEFAULT_REDETECTION_INTERVAL_SEC;
			s_updateIntervalSec = DEFAULT_UPDATE_INTERVAL_SEC;
			s_timeoutSec = DEFAULT_TIMEOUT_SEC;
			UpdateWithParams(GetNormalizedForRedetectionValue(s_redetectionIntervalSec, s_updateIntervalSec, s_timeoutSec));
		}

		/// <summary>
		/// Get or set whether default URLs should be secure on iOS
		/// </summary>
		/// <value><c>true</c> if secure default UR ls on IO; otherwise, <c>false</c>.</value>
		public static bool SecureDefaultURLsOnIOS{ get; set; }

		/// <summary>
		/// Get or set whether default URLs are always secure
		/// </summary>
		/// <value><c>true</c> if always secure default UR ls; otherwise, <c>false</c>.</value>
		public static bool AlwaysSecureDefaultURLs{ get; set; }

		/// <summary>
		/// The backing fields are written directly by UpdateWithParams, so normalization never
		/// re-enters the property setters.
		/// </summary>
		private static float s_redetectionIntervalSec;

		/// <summary>
		/// Get or set the default redetection interval in seconds (used by the default redetection interval for detectors created by the factory)
		/// </summary>
		/// <value>The redetection interval sec.</value>
		public static float RedetectionIntervalSec{
			get{ return s_redetectionIntervalSec; }
			// Redetection is the fixed value here; an update or timeout larger than it is cut to
			// 75% of it. Example: with update 1 and timeout 8, setting 5 leaves update at 1 and
			// sets timeout to 3.75.
			set
			{
				s_redetectionIntervalSec = value;
				UpdateWithParams(GetNormalizedForRedetectionValue(s_redetectionIntervalSec, s_updateIntervalSec, s_timeoutSec));
			}
		}

		private static float s_updateIntervalSec;

		/// <summary>
		/// Get or set the default update interval in seconds (used by the default update interval for detectors created by the factory)
		/// </summary>
		/// <value>The update interval sec.</value>
		public static float UpdateIntervalSec{
			get{ return s_updateIntervalSec; }
			// The new update value is kept. If it exceeds redetection, redetection is raised to
			// 1.2 times the larger of update and timeout, rounded up. Example: with redetection 30
			// and timeout 8, setting 33 raises redetection to 40 (39.6 rounded up).
			set
			{
				s_updateIntervalSec = value;
				UpdateWithParams(GetNormalizedForUpdateValue(s_redetectionIntervalSec, s_updateIntervalSec, s_timeoutSec));
			}
		}

		private static float s_timeoutSec;

		/// <summary>
		/// Get or set the default timeout in seconds (used by the timeout interval for detectors created by the factory)
		/// </summary>
		/// <value>The timeout in seconds.</value>
		public static float TimeoutSec{
			get{ return s_timeoutSec; }
			// The new timeout is kept. If it exceeds redetection, redetection is raised the same
			// way. Example: with redetection 30 and update 1, setting 37 gives 45 (44.4 rounded
			// up).
			set
			{
				s_timeoutSec = value;
				UpdateWithParams(GetNormalizedForTimeoutValue(s_redetectionIntervalSec, s_updateIntervalSec, s_timeoutSec));
			}
		}

		/// <summary>
		/// Create a detector which uses Google's 204 detection mechanism with reasonable defaults in mind
		/// </summary>
		/// <param name="_detectionInterval">Redetection interval for scheduler</param>
		/// <param name="_updateInterval">Update interval for the broadcasting detector</param>
		/// <param name="_timeout">Timeout interval for timeout detection</param>
		public static IBroadcastingDetector CreateGoogle204Detector(TimeSpan _detectionInterval = default(TimeSpan), TimeSpan _updateInterval = default(TimeSpan), TimeSpan _timeout = default(TimeSpan))
		{
			return MakeStandard(CreateRawGoogle204Detector(), _detectionInterval, _updateInterval, _timeout);
		}

		/// <summary>
		/// Create a detector which uses Microsoft's NCSI detection mechanism with reasonable defaults in mind
		/// </summary>
		/// <param name="_detectionInterval">Redetection interval for scheduler</param>
		/// <param name="_updateInterval">Update interval for the broadcasting detector</param>
		/// <param name="_timeout">Timeout interval for timeout detection</param>
		public static IBroadcastingDetector CreateMicrosoftNCSIDetector(TimeSpan _detectionInterval = default(TimeSpan), TimeSpan _updateInterval = default(TimeSpan), TimeSpan _timeout = default(TimeSpan))
		{
			return MakeStandard(CreateRawMicrosoftNCSIDetector(), _detectionInterval, _updateInterval, _timeout);
		}

		/// <summary>
		/// Create a detector which uses Apple's first detection mechanism with reasonable defaults in mind
		/// </summary>
		/// <param name="_detectionInterval">Redetection interval for scheduler</param>
		/// <param name="_updateInterval">Update interval for the broadcasting detector</param>
		/// <param name="_timeout">Timeout interval for timeout detection</param>
		public static IBroadcastingDetector CreateApple1Detector(TimeSpan _detectionInterval = default(TimeSpan), TimeSpan _updateInterval = default(TimeSpan), TimeSpan _timeout = default(TimeSpan))
		{
			return MakeStandard(CreateRawApple1Detector(), _detectionInterval, _updateInterval, _timeout);
		}

		/// <summary>
		/// Create a detector which uses Apple's second detection mechanism with reasonable defaults in mind
		/// </summary>
		/// <param name="_detectionInterval">Redetection interval for scheduler</param>
		/// <param name="_updateInterval">Update interval for the broadcasting detector</param>
		/// <param name="_timeout">Timeout interval for timeout detection</param>
		public static IBroadcastingDetector CreateApple2Detector(TimeSpan _detectionInterval = default(TimeSpan), TimeSpan _updateInterval = default(TimeSpan), TimeSpan _timeout = default(TimeSpan))
		{
			return MakeStandard(CreateRawApple2Detector(), _detectionInterval, _updateInterval, _timeout);
		}

		/// <summary>
		/// Create a detector which uses the 204 detection for Google, NCSI for Microsoft and Apple's Success for Apple, combining them as "OR" using reasonable defaults
		/// </summary>
		/// <param name="_detectionInterval">Redetection interval for scheduler</param>
		/// <param name="_updateInterval">Update interval for the broadcasting detector</param>
		/// <param name="_timeout">Timeout interval for timeout detection</param>
		public static IBroadcastingDetector CreateCompositeDetector(TimeSpan _detectionInterval = default(TimeSpan), TimeSpan _updateInterval = default(TimeSpan), TimeSpan _timeout = default(TimeSpan))
		{
			// The set is CreateRawGoogle204Detector, CreateRawMicrosoftNCSIDetector and
			// CreateRawApple2Detector. Each is a raw detector, so timeout and scheduling are added
			// once around the combination rather than per member.
			return CreateCompositeDetector(new List<IConnectivityDetector>(){ CreateRawGoogle204Detector(), CreateRawMicrosoftNCSIDetector(), CreateRawApple2Detector() }, _detectionInterval, _updateInterval, _timeout);
		}

		public static IBroadcastingDetector CreateCompositeDetector(IEnumerable<IConnectivityDetector> _detectors, TimeSpan _detectionInterval = default(TimeSpan), TimeSpan _updateInterval = default(TimeSpan), TimeSpan _timeout = default(TimeSpan))
		{
			// The combination is first wrapped in a BroadcastingDetector because MakeStandard
			// takes an IBroadcastingDetector. MakeStandard then adds its own timeout, schedule and
			// broadcast layers on top.
			BroadcastingDetector detector = new BroadcastingDetector(new CombinedORDetector(_detectors), new TickBasedScheduler(GlobalTick.Agent, _updateInterval), ValleRia.Events.EventDispatcher.DefaultPriority);

			return MakeStandard(detector, _detectionInterval, _updateInterval, _timeout);
		}

		public static WebRequestDetector CreateRawGoogle204Detector()
		{
			// Any secure rewriting of the URL happens now, so later changes to
			// AlwaysSecureDefaultURLs do not affect detectors already built.
			return CreateStatusBasedWebRequestDetector(CheckMakeSecure("http://clients3.google.com/generate_204"), HttpStatusCode.NoContent);
		}

		public static WebRequestDetector CreateRawMicrosoftNCSIDetector()
		{
			// Passes only when the whole body equals the expected text exactly.
			return CreateResponseStringBasedWebRequestDetector(CheckMakeSecure("http://www.msftncsi.com/ncsi.txt"), "Microsoft NCSI", ContentMatchingType.Equals);
		}

		public static WebRequestDetector CreateRawApple1Detector()
		{
			// Passes when the expected word appears anywhere in the body.
			return CreateResponseStringBasedWebRequestDetector(CheckMakeSecure("http://www.apple.com/library/test/success.html"), "Success", ContentMatchingType.Contains);
		}

		public static WebRequestDetector CreateRawApple2Detector()
		{
			return CreateResponseStringBasedWebRequestDetector(CheckMakeSecure("http://captive.apple.com/hotspot-detect.html"), "Success", ContentMatchingType.Contains);
		}

		/// <summary>
		/// Passes when the response status equals _status, which is OK unless given. A call with
		/// only a URL selects this overload. The URL is used as given, without the secure check
		/// applied to the built-in endpoints.
		/// </summary>
		public static IBroadcastingDetector CreateCustomDetector(string _url, HttpStatusCode _status = HttpStatusCode.OK, TimeSpan _detectionInterval = default(TimeSpan), TimeSpan _updateInterval = default(TimeSpan), TimeSpan _timeout = default(TimeSpan))
		{
			return MakeStandard(CreateStatusBasedWebRequestDetector(_url, _status), _detectionInterval, _updateInterval, _timeout);
		}

		public static IBroadcastingDetector CreateCustomDetector(string _url, string _responseString, ContentMatchingType _matchingType = ContentMatchingType.Equals, TimeSpan _detectionInterval = default(TimeSpan), TimeSpan _updateInterval = default(TimeSpan), TimeSpan _timeout = default(TimeSpan))
		{
			return MakeStandard(CreateResponseStringBasedWebRequestDetector(_url, _responseString, _matchingType), _detectionInterval, _updateInterval, _timeout);
		}

		/// <summary>
		/// Each call builds a new executor, inspector and request factory, so detectors share no
		/// request state. Requests go out through BeginGetResponse in AsyncWebRequestExecutor.
		/// </summary>
		public static WebRequestDetector CreateResponseStringBasedWebRequestDetector(string _url, string _validString, ContentMatchingType _matchingType = ContentMatchingType.Equals)
		{
			return new WebRequestDetector(new AsyncWebRequestExecutor(), new WebResponseInspectorResponseString(_validString, _matchingType), CreateRequestFactory(_url));
		}

		public static WebRequestDetector CreateStatusBasedWebRequestDetector(string _url, HttpStatusCode _code)
		{
			return new WebRequestDetector(new AsyncWebRequestExecutor(), new WebResponseInspectorStatus(_code), CreateRequestFactory(_url));
		}

		/// <summary>
		/// A zero TimeSpan means not supplied, so passing TimeSpan.Zero explicitly is the same as
		/// leaving the argument out.
		/// </summary>
		public static IBroadcastingDetector MakeStandard(IBroadcastingDetector _detector, TimeSpan _detectionInterval = default(TimeSpan), TimeSpan _updateInterval = default(TimeSpan), TimeSpan _timeout = default(TimeSpan))
		{
			// The base is chosen before defaults are filled in because it records which values the
			// caller supplied. The supplied value is kept and the others are adjusted around it.
			ConfigParams.NormalizationBase normalizationBase = GetNormalizationBase(_detectionInterval, _updateInterval, _timeout);
			if(_detectionInterval == default(TimeSpan))
			{
				_detectionInterval = TimeSpan.FromSeconds(RedetectionIntervalSec);
			}
			
			if(_updateInterval == default(TimeSpan))
			{
				_updateInterval = TimeSpan.FromSeconds(UpdateIntervalSec);
			}

			if(_timeout == default(TimeSpan))
			{
				_timeout = TimeSpan.FromSeconds(TimeoutSec);
			}

			// Example: supplying only a 5 second redetection with defaults of 1 and 8 selects
			// Redetection as the base. Timeout becomes 3.75, update stays 1, and the error below
			// is logged with both sets.
			ConfigParams normalizedParams = GetParamsByNormalizationBase(normalizationBase, _detectionInterval, _updateInterval, _timeout);
			if(normalizedParams.Modified)
			{
				ConfigParams originalParams = new ConfigParams(false, _detectionInterval, _updateInterval, _timeout);
				_detectionInterval = normalizedParams.RedetectionInterval;
				_updateInterval = normalizedParams.UpdateInterval;
				_timeout = normalizedParams.Timeout;
				Logger.Error("Error using supplied config params, had to normalize them so that they work properly. Supplied params: " + originalParams + ", Normalized params: " + normalizedParams);
			}

			// Order from the inside out: HardTimeoutDetector around the given detector,
			// ScheduledDetector around that, and BroadcastingDetector outermost. The two outer
			// layers each get a TickBasedScheduler on GlobalTick.Agent with their own interval.
			BroadcastingDetector detector = MakeBroadcasting(MakeScheduled(MakeHardTimeout(_detector, _timeout), _detectionInterval), _updateInterval);
			// Triggers a detection before the detector is returned.
			detector.DetectNow();
			return detector;
		}

		/// <summary>
		/// Like MakeScheduled and MakeHardTimeout, this only fills a zero interval from the current
		/// default and does no normalization. Only MakeStandard checks the intervals against each
		/// other.
		/// </summary>
		public static BroadcastingDetector MakeBroadcasting(IConnectivityDetector _detector, TimeSpan _updateInterval = default(TimeSpan))
		{
			if(_updateInterval == default(TimeSpan))
			{
				_updateInterval = TimeSpan.FromSeconds(UpdateIntervalSec);
			}
			return new BroadcastingDetector(_detector, new TickBasedScheduler(GlobalTick.Agent, _updateInterval), ValleRia.Events.EventDispatcher.DefaultPriority);
		}

		public static ScheduledDetector MakeScheduled(IBroadcastingDetector _detector, TimeSpan _detectionInterval = default(TimeSpan))
		{
			if(_detectionInterval == default(TimeSpan))
			{
				_detectionInterval = TimeSpan.FromSeconds(RedetectionIntervalSec);
			}

			return new ScheduledDetector(_detector, new TickBasedScheduler(GlobalTick.Agent, _detectionInterval), ValleRia.Events.EventDispatcher.DefaultPriority);
		}

		public static HardTimeoutDetector MakeHardTimeout(IBroadcastingDetector _detector, TimeSpan _timeout = default(TimeSpan))
		{
			if(_timeout == default(TimeSpan))
			{
				_timeout = TimeSpan.FromSeconds(TimeoutSec);
			}

			return new HardTimeoutDetector(_detector, _timeout);
		}

		/// <summary>
		/// Result of a normalization step: the three intervals and whether any of them was changed.
		/// ToString prints them in seconds for the log message.
		/// </summary>
		private class ConfigParams {
			public readonly bool Modified;

			public readonly TimeSpan RedetectionInterval;

			public readonly TimeSpan UpdateInterval;

			public readonly TimeSpan Timeout;

			public ConfigParams(bool _modified, TimeSpan _redetection, TimeSpan _update, TimeSpan _timeout)
			{
				Modified = _modified;
				RedetectionInterval = _redetection;
				UpdateInterval = _update;
				Timeout = _timeout;
			}

			public ConfigParams(bool _modified, float _redetectionSec, float _updateSec, float _timeoutSec) : this(_modified, TimeSpan.FromSeconds(_redetectionSec), TimeSpan.FromSeconds(_updateSec), TimeSpan.FromSeconds(_timeoutSec))
			{
			}

			public override string ToString()
			{
				return string.Format("[ConfigParams Redetection={0}, Update={1}, Timeout={2}]", RedetectionInterval.TotalSeconds, UpdateInterval.TotalSeconds, Timeout.TotalSeconds);
			}

			/// <summary>
			/// Names which interval stays fixed while the others are adjusted to fit it.
			/// </summary>
			public enum NormalizationBase {
				Redetection,

				Update,

				Timeout
			}
		}

		private static IWebRequestFactory CreateRequestFactory(string _url)
		{
			return new ResetRequestFactory(new SpawnedURLRequestFactory(_url));
		}

		/// <summary>
		/// Keeps redetection and lowers update and timeout to 75% of it when either is larger. The
		/// two checks are independent, so both values can change in one call; values equal to
		/// redetection pass unchanged.
		/// </summary>
		private static ConfigParams GetNormalizedForRedetectionValue(float _redetection, float _update, float _timeout)
		{
			bool normalized = false;

			if(_redetection < _update)
			{
				_update = 0.75f * _redetection;
				normalized = true;
			}
			
			if(_redetection < _timeout)
			{
				_timeout = 0.75f * _redetection;
				normalized = true;
			}

			return new ConfigParams(normalized, _redetection, _update, _timeout);
		}

		/// <summary>
		/// Keeps update and timeout. Only when update exceeds redetection is redetection raised to
		/// 1.2 times the larger of the two, rounded up to a whole second, so it always ends above
		/// both. Example: redetection 30, update 33 and timeout 8 give 40.
		/// </summary>
		private static ConfigParams GetNormalizedForUpdateValue(float _redetection, float _update, float _timeout)
		{
			bool normalized = false;
			float timeoutOrUpdate = Math.Max(_timeout, _update);
			if(_update > _redetection)
			{
				_redetection = (float) Math.Ceiling(1.2f * timeoutOrUpdate);
				normalized = true;
			}

			return new ConfigParams(normalized, _redetection, _update, _timeout);
		}

		/// <summary>
		/// Same as the update case but triggered by timeout exceeding redetection; the raised value
		/// still covers whichever of timeout and update is larger. Example: redetection 10, update
		/// 12 and timeout 11 give ceil(14.4) = 15.
		/// </summary>
		private static ConfigParams GetNormalizedForTimeoutValue(float _redetection, float _update, float _timeout)
		{
			bool normalized = false;
			float timeoutOrUpdate = Math.Max(_timeout, _update);
			if(_timeout > _redetection)
			{
				_redetection = (float) Math.Ceiling(1.2f * timeoutOrUpdate);
				normalized = true;
			}

			return new ConfigParams(normalized, _redetection, _update, _timeout);
		}

		/// <summary>
		/// Writes back only when normalization changed something; the values pass through TimeSpan
		/// and back to float seconds.
		/// </summary>
		private static void UpdateWithParams(ConfigParams _params)
		{
			if(_params.Modified)
			{
				s_redetectionIntervalSec = (float) _params.RedetectionInterval.TotalSeconds;
				s_updateIntervalSec = (float) _params.UpdateInterval.TotalSeconds;
				s_timeoutSec = (float) _params.Timeout.TotalSeconds;
			}
		}

		/// <summary>
		/// Redetection wins over timeout when both are supplied. Supplying only update, or nothing
		/// at all, selects Update. Example: zero detection, update 2 and timeout 5 select Timeout.
		/// </summary>
		private static ConfigParams.NormalizationBase GetNormalizationBase(TimeSpan _detectionInterval, TimeSpan _updateInterval, TimeSpan _timeout)
		{
			bool redetectSupplied = _detectionInterval != default(TimeSpan);
			bool timeoutSupplied = _timeout != default(TimeSpan);
			if(redetectSupplied)
			{
				return ConfigParams.NormalizationBase.Redetection;
			}
			else if(timeoutSupplied)
			{
				return ConfigParams.NormalizationBase.Timeout;
			}
			else
			{
				return ConfigParams.NormalizationBase.Update;
			}
		}

		private static ConfigParams GetParamsByNormalizationBase(ConfigParams.NormalizationBase _base, TimeSpan _detectionInterval, TimeSpan _updateInterval, TimeSpan _timeout)
		{
			switch(_base)
			{
			case ConfigParams.NormalizationBase.Redetection:
				return GetNormalizedForRedetectionValue((float) _detectionInterval.TotalSeconds, (float) _updateInterval.TotalSeconds, (float) _timeout.TotalSeconds);
			case ConfigParams.NormalizationBase.Update:
				return GetNormalizedForUpdateValue((float) _detectionInterval.TotalSeconds, (float) _updateInterval.TotalSeconds, (float) _timeout.TotalSeconds);
			case ConfigParams.NormalizationBase.Timeout:
				return GetNormalizedForTimeoutValue((float) _detectionInterval.TotalSeconds, (float) _updateInterval.TotalSeconds, (float) _timeout.TotalSeconds);
			default:
				throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Returns the URL unchanged unless secure URLs are wanted; otherwise SecureURLHelper
		/// produces the result.
		/// </summary>
		public static string CheckMakeSecure(string _url)
		{
			if(!ShouldUseSecureURLs)
			{
				return _url;
			}

			return SecureURLHelper.CheckMakeSecure(_url);
		}

		/// <summary>
		/// True only when AlwaysSecureDefaultURLs is set.
		/// </summary>
		private static bool ShouldUseSecureURLs{
			get
			{
				if(AlwaysSecureDefaultURLs)
				{
					return true;
				}

				return false;
			}
		}
	}
}
