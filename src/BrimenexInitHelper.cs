/*
 * Drives the backend start-up as a fixed chain: pre-login migrations, backend setup and login,
 * then waiting for user state, metrics and optional sync. After that come the post-login
 * migrations and finally the ready callback. Both migration passes report through one handler,
 * which branches on the completed policy. Three flags record what has arrived, and LuminusReady
 * combines them so that the post-login step starts only once all are in.
 */
using Brimenex.Core;
using Brimenex.Events;
using ValleRia.Events;
using System;

public class BrimenexInitHelper {
    
    /// <summary>
    /// Supplied by AppInitHelper: the loading-state storage, the sync forwarder, and the ready
    /// callback invoked after the post-login migrations.
    /// </summary>
    private IAppInitStateStorage m_initStateStorage;
    private Action<Sync> m_onSyncEvent;
    private Action m_onReady;

    /// <summary>
    /// These flags are set by the user-state, metrics and sync handlers, and read only through
    /// LuminusReady.
    /// </summary>
    private bool m_luminusStateReceived = false;
    private bool m_luminusMetricsReceived = false;
    private bool m_luminusSynchronizationEnded = false;

    private int m_completedMigrationPolicies;
    private bool m_gameServiceAuthRun;

    public BrimenexInitHelper( IAppInitStateStorage _initStateStorage, Action<Sync> _onSyncEvent, Action _onReady ) {
        m_initStateStorage = _initStateStorage;
        m_onSyncEvent = _onSyncEvent;
        m_onReady = _onReady;
    }

    public void InitLuminus() {
        MigratePreLogin();
    }

    /// <summary>
    /// Listens once before running the migrations, so a completion raised during RunMigrations
    /// itself is not missed.
    /// </summary>
    private void MigratePreLogin() {
        ValleRia.Events.DispatchHelper<Brimenex.Migration.MigrationQueueComplete>.ListenOnce(
            U13MigrationHelper.Instance,
            new ValleRia.Events.EventReceiverCallback<Brimenex.Migration.MigrationQueueComplete>(HandleMigrationQueueComplete)
        );
        U13MigrationHelper.Instance.RunMigrations(MigrationLoginPolicy.ManualLogin);
    }

    //PATCH => the migrations might want to run between logins, unless both are performed manually, then this must be merged in the preLogin migration
    private void MigratePostLogin() {
        ValleRia.Events.DispatchHelper<Brimenex.Migration.MigrationQueueComplete>.ListenOnce(
            U13MigrationHelper.Instance,
            new ValleRia.Events.EventReceiverCallback<Brimenex.Migration.MigrationQueueComplete>(HandleMigrationQueueComplete)
        );
        U13MigrationHelper.Instance.RunMigrations(MigrationLoginPolicy.PostLogin);
    }

    /// <summary>
    /// Both passes share this handler. ManualLogin continues into backend setup using the event's
    /// CanSynchronize flag, while PostLogin starts the account-switch supervisor and then calls the
    /// ready callback.
    /// </summary>
    private void HandleMigrationQueueComplete( Brimenex.Migration.MigrationQueueComplete _event ) {
        m_completedMigrationPolicies += (int) _event.LoginPolicy;

        if(_event.LoginPolicy == MigrationLoginPolicy.ManualLogin) {
            U13BrimenexConfig standardConfig = U13BrimenexConfig.GetStandardConfig(UnityEngine.Application.persistentDataPath);
            InitializeLuminus(standardConfig, _event.CanSynchronize);
        }
        else if(_event.LoginPolicy == MigrationLoginPolicy.PostLogin) {
            U13AccountSwitchSupervisor.Instance.Init();

            m_onReady.Invoke();
        }
    }

    /// <summary>
    /// Setup must come before StartSynchronization and Login. Without sync, the sync flag is set at
    /// once, so readiness then depends only on state and metrics.
    /// </summary>
    private void InitializeLuminus( U13BrimenexConfig _luminusConfiguration, bool _shouldSynchronize ) {
        Brimenex.Core.Luminus.Instance.Setup(_luminusConfiguration);

        ValleRia.Logging.Logger.Info("<b><color=#C9C918>Initializing Luminus. Initial connection mode: " + Brimenex.Core.Luminus.Instance.ConnectionMode+"</color></b>. Should synchronize: "+_shouldSynchronize);
        if(_shouldSynchronize) {
            Brimenex.Core.Luminus.Instance.StartSynchronization();
            
            // Declared first so the delegate can remove itself when sync ends.
            EventReceiver<Sync> receiver = null;
            receiver = new EventReceiver<Sync>(
                delegate( Sync _ev ) {
                    // Every sync event, End included, is forwarded before it is inspected.
                    m_onSyncEvent(_ev); // forward event
                    
                    if( _ev.SyncType == Sync.Type.Start) {
                        if(_ev.Total > 0) {
                            // has work to do
                        }
                    }
                    else if( _ev.SyncType == Sync.Type.Failure ) {
                        if(_ev.Total > 0) {
                        }
                    }
                    else if( _ev.SyncType == Sync.Type.End ) {
                        // On End the listener unregisters itself and marks sync as finished.
                        LuminusDispatchProxy.Instance.RemoveListener(receiver);
                        m_luminusSynchronizationEnded = true;
                        if(LuminusReady) {
                            HandleUserStateInitialRead();
                        }
                            
                        if(_ev.Total > 0) {
                            // had work to do
                        }
                    }
                    else if( _ev.SyncType == Sync.Type.Progress ) {
                    }
                }
            );
            LuminusDispatchProxy.Instance.AddListener(receiver);
        }
        else {
            m_luminusSynchronizationEnded = true;
        }

        SetState(AppLoadingState.Authenticating);
        Brimenex.Core.Luminus.Instance.Login();

        // resources
        ValleRia.Events.DispatchHelper<Brimenex.Events.Public.ResourcesUpdated>.ListenOnce(
            Brimenex.Core.Luminus.Instance,
            new ValleRia.Events.EventReceiverCallback<Brimenex.Events.Public.ResourcesUpdated>(
                delegate(Brimenex.Events.Public.ResourcesUpdated ev) {
                    SetState(AppLoadingState.RetrievingMetrics);
                }));

        // state
        ValleRia.Events.DispatchHelper<Brimenex.Events.UserStateChange>.ListenOnce(
            Brimenex.Core.Luminus.Instance,
            new ValleRia.Events.EventReceiverCallback<Brimenex.Events.UserStateChange>(
                delegate(Brimenex.Events.UserStateChange ev) {
                    m_luminusStateReceived = true;

                    SetState(AppLoadingState.UserStateRetrieved);
                    LogBrimenexRelated("UserStateChange received. now m_luminusStateReceived="+m_luminusStateReceived);
                    
                    // The state and metrics events may arrive in either order; the one that finds
                    // LuminusReady true starts the post-login step.
                    if(LuminusReady) {
                        HandleUserStateInitialRead();
                    }
                }));

        // metrics
        ValleRia.Events.DispatchHelper<Brimenex.Events.Public.MetricsUpdated>.ListenOnce(
            Brimenex.Core.Luminus.Instance,
            new ValleRia.Events.EventReceiverCallback<Brimenex.Events.Public.MetricsUpdated>(
                delegate(Brimenex.Events.Public.MetricsUpdated ev) {
                    m_luminusMetricsReceived = true;

                    SetState(AppLoadingState.RetrievingUserState);
                    LogBrimenexRelated("GameMetricsUpdate received. now m_luminusMetricsReceived="+m_luminusMetricsReceived);

                    // Same readiness check as in the user-state handler, so the post-login step
                    // runs whichever of the two events arrives last.
                    if(LuminusReady) {
                        HandleUserStateInitialRead();
                    }
                }));

        // -------------------------------------------------------
        // DETECT MANUAL CONNECTION MODE CHANGES
        // -------------------------------------------------------
        EventReceiver<ConnectionModeChanged> connModeForwarder = null;
        connModeForwarder = new EventReceiver<ConnectionModeChanged>(
            delegate(ConnectionModeChanged _ev) {
                ValleRia.Logging.Logger.Info("<color=#cc09ff><b>-- New connection mode: " + _ev.ConnectionMode.ToString().ToUpper() + "</b></color>");

                SetState(AppLoadingState.NewLuminusConnectionModeApplied);
            }
        );
        // add once connection is set up
        LuminusDispatchProxy.Instance.AddListener(connModeForwarder);


        ValleRia.Events.DispatchHelper<Brimenex.Events.UserTokenApplied>.ListenOnce(
            Brimenex.Core.Luminus.Instance,
            new ValleRia.Events.EventReceiverCallback<Brimenex.Events.UserTokenApplied>(
            delegate(Brimenex.Events.UserTokenApplied ev) {
                SetState(AppLoadingState.Authenticated);
            }));

        U13BrimenexHelper.Instance.UpdateStoredDeviceIDs();
    }

    /// <summary>
    /// Sets the analytics user ID from the backend token, or from the last used one, before the
    /// post-login migrations run.
    /// </summary>
    private void HandleUserStateInitialRead() {
        ValleRia.Core.SW.Analytics.UserID = U13BrimenexHelper.Instance.UserTokenOrLastUsed;

        MigratePostLogin();
    }

    private void SetState( AppLoadingState _state ) {
        m_initStateStorage.SetState(_state);
    }

    private void LogBrimenexRelated( string _msg ) {
        ValleRia.Logging.Logger.Info("<color=#eeee00>Luminus-related log</color>: <color=#CE6100>" + _msg + "</color>");
    }

    /// <summary>
    /// False until both metrics and user state have arrived. After that it is true in offline-only
    /// mode, and otherwise only once sync has ended or was skipped.
    /// </summary>
    private bool LuminusReady {
        get {
            if(!m_luminusMetricsReceived || !m_luminusStateReceived) {
                return false;
            }
            if(AppConfig.LuminusOfflineOnly) {
                return true;
            }

            return m_luminusSynchronizationEnded;
        }
    }
}
