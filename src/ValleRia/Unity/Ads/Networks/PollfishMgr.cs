/*
 * Presents Pollfish surveys as a video-style ad network. Surveys are requested and shown through
 * the static Pollfish API, and the events relayed by a PollfishListener object become started,
 * completed, skipped and closed reports for the placement being shown. m_lastPlacement marks a
 * show in progress; events that arrive while it is null are only logged or counted. Counts of
 * completed and not-eligible surveys are kept in persistent storage across sessions. When a survey
 * closes, those counts and NonEligibleUserPolicy decide whether a survey the user did not complete
 * still counts as completed.
 */
using System.Collections.Generic;
using UnityEngine;
using ValleRia.Ads;
using ValleRia.Core;
using ValleRia.PersistentStorage;

namespace ValleRia.Unity.Ads.Networks
{
    public class PollfishMgr : AbstractAdNetworkMgr
    {
        public struct Config
        {
            public string ApiKey;
            public bool DebugMode ;
            public bool CustomMode;
            public Position PollfishPosition;
            /// <summary>
            /// Passed to PollfishInitFunction together with PollfishPosition, which is cast to int
            /// there. The constructor defaults it to 10.
            /// </summary>
            public int IndPadding;
            public NonEligibleUserPolicy NonEligiblePolicy;

            public Config(string _apiKey, bool _debugMode, bool _customMode, Position _pollfishPosition, NonEligibleUserPolicy  _nonEligiblePolicy, int _indPadding = 10)
            {
                this.ApiKey = _apiKey;
                this.DebugMode = _debugMode;
                this.CustomMode = _customMode;
                this.IndPadding = _indPadding;
                this.NonEligiblePolicy = _nonEligiblePolicy;
                this.PollfishPosition = _pollfishPosition;
            }

            public override string ToString()
            {
                return string.Format("[PollfishMgr.Config ApiKey={0}, DebugMode={1}, CustomMode={2}, Position={3}, NonEligiblePolicy={4}, IndPadding={5}", 
                    ApiKey, DebugMode, CustomMode, PollfishPosition, NonEligiblePolicy, IndPadding);
            }
        }

        /// <summary>
        /// ShouldConsiderSurveyCompleted applies these policies when a survey closes without a
        /// completion event.
        /// </summary>
        public enum NonEligibleUserPolicy
        {
            AlwaysConsiderSurveyComplete = 0,
            NeverConsiderSurveyComplete = 1,
            ConsiderFirstSurveyComplete = 2
        }

        // persistent storage keys
        private const string kSurveysCompleted = "sw_pollfish_surveys_completed";
        private const string kSurveysNotEligible = "sw_pollfish_surveys_not_eligible";

        private Config m_config;
        private IPersistentStorage m_persistentStorage;
        private PollfishListener m_listener;
        
        private AdPlacement m_lastPlacement; //if not null then the user is watching a RV
        /// <summary>
        /// Set only by OnSurveyCompleted, and reset by each show and by StopShowingAd.
        /// </summary>
        private bool m_lastSurveyWasCompleted;

        public PollfishMgr(Config _config, IPersistentStorage _storage) : base("pollfish")
        {
            this.m_config = _config;
            this.m_persistentStorage = _storage;
            this.m_lastSurveyWasCompleted = false;
            this.m_lastPlacement = null;

            // Create listener gameObj
            m_listener = new GameObject().AddComponent<PollfishListener>();
            // The name is set before SetEventObjectPollfish is called, because Pollfish is given
            // the object by this name.
            m_listener.gameObject.name = "SWPollfishListener";
            GameObject.DontDestroyOnLoad(m_listener);

            Pollfish.SetEventObjectPollfish(m_listener.gameObject.name);

            SW.Logger.Info("PollfishMgr:: Pollfish has been created.");

            // Subscribing in the constructor means the listener's events have handlers before any
            // survey notification can arrive.
            AddListeners();
        }

        /// <summary>
        /// Initializes Pollfish only when no survey is present, so repeated CacheAd calls do not
        /// re-initialize. In custom mode the survey is hidden straight away and appears only when a
        /// show calls ShowPollfish.
        /// </summary>
        private void RequestSurvey()
        {
            bool surveyWasPresent = Pollfish.IsPollfishPresent();
            SW.Logger.Info("PollfishMgr:: RequestSurvey() called. Survey exists? " + surveyWasPresent);

            //only request if there's no survey
            if (!surveyWasPresent)
            {
                Pollfish.PollfishInitFunction((int)m_config.PollfishPosition, m_config.IndPadding, m_config.ApiKey, m_config.DebugMode, m_config.CustomMode);
                SW.Logger.Info("PollfishMgr:: Pollfish survey requested, with config: " + m_config);

                if (m_config.CustomMode)
                {
                    Pollfish.HidePollfish();
                }
            }
            else
            {
                SW.Logger.Info("PollfishMgr:: Survey already exists. We won't request another one.");
            }
        }

        private void AddListeners()
        {
            // Removing first keeps a repeated call from subscribing each handler twice. Removing a
            // handler that was never added does nothing.
            RemoveListeners();

            m_listener.OnSurveyReceived += OnSurveyReceived;
            m_listener.OnSurveyNotAvailable += OnSurveyNotAvailable;
            m_listener.OnUserNotEligible += OnUserNotEligible;
            m_listener.OnSurveyOpened += OnSurveyOpened;
            m_listener.OnSurveyCompleted += OnSurveyCompleted;
            m_listener.OnSurveyClosed += OnSurveyClosed;
        }

        private void RemoveListeners()
        {
            m_listener.OnSurveyReceived -= OnSurveyReceived;
            m_listener.OnSurveyNotAvailable -= OnSurveyNotAvailable;
            m_listener.OnUserNotEligible -= OnUserNotEligible;
            m_listener.OnSurveyOpened -= OnSurveyOpened;
            m_listener.OnSurveyCompleted -= OnSurveyCompleted;
            m_listener.OnSurveyClosed -= OnSurveyClosed;
        }

        /// <summary>
        /// All supported types share the same single Pollfish survey.
        /// </summary>
        public override void CacheAd(NetworkConfigForPlacement _config)
        {
            if(!SupportedAdTypes.Contains(_config.Placement.AdType))
                return;

            RequestSurvey();
        }

        /// <summary>
        /// Availability is whatever Pollfish reports as present; unlike FyberMgr, there is no
        /// expiry.
        /// </summary>
        public override bool HasAvailableAd(NetworkConfigForPlacement _config)
        {
            if(SupportedAdTypes.Contains(_config.Placement.AdType))
                return Pollfish.IsPollfishPresent();

            return false;
        }

        /// <summary>
        /// Only the completion flag is reset. m_lastPlacement stays set, so a later close event
        /// still reports for that placement.
        /// </summary>
        public override void StopShowingAd(NetworkConfigForPlacement _config)
        {
            SW.Logger.Info("PollfishMgr:: StopShowingAd: " + _config);

            if(SupportedAdTypes.Contains(_config.Placement.AdType))
            {
                Pollfish.HidePollfish();
                m_lastSurveyWasCompleted = false;
            }
        }

        /// <summary>
        /// Unlike DoShowRewardedVideo, this shows without first checking that a survey is present.
        /// </summary>
        protected override void DoShowAd(NetworkConfigForPlacement _config)
        {
            if(SupportedAdTypes.Contains(_config.Placement.AdType))
            {
                m_lastPlacement = _config.Placement;
                m_lastSurveyWasCompleted = false;
                SW.Logger.Info("PollfishMgr:: Set m_lastPlacement to: " + m_lastPlacement);
                
                Pollfish.ShowPollfish();
            }
            else
            {
                HandleAdNotShown(_config.Placement.PlacementID);
            }
        }

        protected override void DoShowRewardedVideo(NetworkConfigForPlacement _config, string _rewardID)
        {
            if(HasAvailableAd(_config))
            {
                m_lastPlacement = _config.Placement;
                m_lastSurveyWasCompleted = false;
                SW.Logger.Info("PollfishMgr:: Set m_lastPlacement to: " + m_lastPlacement);

                Pollfish.ShowPollfish();
            }
            else
            {
                SW.Logger.Info("PollfishMgr:: no survey is available, will call HandleAdNotShown()");
                HandleAdNotShown(_config.Placement.PlacementID);
            }
        }

        public override IList<AdType> SupportedAdTypes
        {
            get
            {
                return new List<AdType>()
                {
                    AdType.AdTypeRewardedVideo,
                    AdType.AdTypeVideo,
                    AdType.AdTypeInterstitial
                };
            }
        }

        #region events
        public void OnSurveyReceived(SurveyInfo _info)
        {
            SW.Logger.Info("PollfishMgr: Survey was received - Playful Survey: " + _info.IsPlayfulSurvey + " with survey Price: " + _info.Price);
        }

        public void OnSurveyNotAvailable()
        {
            SW.Logger.Info("PollfishMgr: Survey not available");
        }

        /// <summary>
        /// The count is stored persistently and used later by the NonEligibleUserPolicy checks.
        /// </summary>
        public void OnUserNotEligible()
        {
            SW.Logger.Info("PollfishMgr: User not eligible");
            IncreaseSurveysNotEligible();
        }

        public void OnSurveyOpened()
        {
            SW.Logger.Info("PollfishMgr: Survey was opened");

            // A survey opened while no show is in progress reports nothing.
            if(m_lastPlacement == null)
                return;

            HandleVideoAdStarted(m_lastPlacement.PlacementID);
        }

        /// <summary>
        /// The completion count increases even when no show is in progress, and
        /// ConsiderFirstSurveyComplete reads it later.
        /// </summary>
        public void OnSurveyCompleted(SurveyInfo _info)
        {
            SW.Logger.Info("PollfishMgr: Survey was completed - Playful Survey: " + _info.IsPlayfulSurvey + " with survey Price: " + _info.Price);
            m_lastSurveyWasCompleted = true;
            IncreaseSurveysCompleted();
        }

        /// <summary>
        /// Reports completed or skipped, then closed, and only then clears the placement. Events
        /// arriving after this find no placement and report nothing.
        /// </summary>
        public void OnSurveyClosed()
        {
            SW.Logger.Info("PollfishMgr: Survey was closed, lastSurveyWasCompleted=" + m_lastSurveyWasCompleted + ", lastPlacement=" + m_lastPlacement);

            if (m_lastPlacement == null)
                return;

            if (ShouldConsiderSurveyCompleted)
            {
                SW.Logger.Info("PollfishMgr: will now call HandleVideoAdCompletedSuccessfully()");
                HandleVideoAdCompletedSuccessfully(m_lastPlacement.PlacementID);
            }
            else
            {
                SW.Logger.Info("PollfishMgr: will now call HandleAdSkipped()");
                HandleAdSkipped(m_lastPlacement.PlacementID);
            }

            SW.Logger.Info("PollfishMgr: will now call HandleVideoAdClosed()");
            HandleVideoAdClosed(m_lastPlacement.PlacementID);
            m_lastPlacement = null;
        }
        #endregion

        #region user eligibility
        /// <summary>
        /// A completion event during this show always wins. Otherwise AlwaysConsiderSurveyComplete
        /// gives true once the user has ever been not eligible; for example, a stored count of 3
        /// gives true. ConsiderFirstSurveyComplete gives true only for exactly one not-eligible and
        /// zero completed: the counts 1 and 0 give true, while 2 and 0, or 1 and 1, give false. The
        /// counts already include any event from this show, because they are increased before the
        /// close arrives.
        /// </summary>
        private bool ShouldConsiderSurveyCompleted
        {
            get
            {
                if (m_lastSurveyWasCompleted)
                    return true;

                switch(m_config.NonEligiblePolicy)
                {
                    case NonEligibleUserPolicy.AlwaysConsiderSurveyComplete:
                        return TotalSurveysNotEligible > 0;

                    case NonEligibleUserPolicy.ConsiderFirstSurveyComplete:
                        return (TotalSurveysNotEligible == 1) && (TotalSurveysCompleted == 0);

                    case NonEligibleUserPolicy.NeverConsiderSurveyComplete:
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Both counts default to 0 when the key has never been stored.
        /// </summary>
        private int TotalSurveysCompleted
        {
            get
            {
                return m_persistentStorage.Get<int>(kSurveysCompleted, 0);
            }
        }

        private int TotalSurveysNotEligible
        {
            get
            {
                return m_persistentStorage.Get<int>(kSurveysNotEligible, 0);
            }
        }

        /// <summary>
        /// The count is read, then written back plus one; the logged total is that new value.
        /// </summary>
        private void IncreaseSurveysCompleted()
        {
            int surveysCompleted = TotalSurveysCompleted;
            m_persistentStorage.Set(kSurveysCompleted, surveysCompleted + 1);
            SW.Logger.Info("PollfishMgr::IncreaseSurveysCompleted() Total completed surveys: " + (surveysCompleted + 1));
        }

        private void IncreaseSurveysNotEligible()
        {
            int surveysNotEligible = TotalSurveysNotEligible;
            m_persistentStorage.Set(kSurveysNotEligible, surveysNotEligible + 1);
            SW.Logger.Info("PollfishMgr::IncreaseSurveysNotEligible() Total not eligible surveys: " + (surveysNotEligible + 1));
        }
        #endregion

        public override string ToString()
        {
            return string.Format("[PollfishMgr]");
        }
    }
}
