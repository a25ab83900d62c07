/*
 * A singleton that runs the whole start-up once. It owns the loading-state provider and the
 * AppInitHelper, and registers itself as the helper's listener. Every event it receives is
 * re-dispatched to its own listeners, and the init stages are called in one fixed order.
 */
using UnityEngine;
using System.Security.Cryptography;
using ValleRia.Events;

public class AppSetup: EventDispatcher, IEventReceiver {
    private static AppSetup s_instance = new AppSetup();
    
    private bool m_initialized;
    private AppLoadingStateProvider m_stateProvider;
    private AppInitHelper m_initHelper;

    private AppSetup() {

    }
    
    public static AppSetup Instance {
        get {
            return s_instance;
        }
    }

    public void SetupApplication() {
        // Repeated calls return early. The flag is set before any work, so a call made while
        // start-up is still running also returns.
        if (m_initialized) {
            return;
        }
        m_initialized = true;

        m_stateProvider = new AppLoadingStateProvider();

        m_initHelper = new AppInitHelper();
        // Setup must come before AddListener, because the helper's dispatcher is created there.
        // Registering before any stage runs means no progress or sync event is missed.
        m_initHelper.Setup(m_stateProvider);
        m_initHelper.AddListener(this);

        if(!VarsIntegrityOK()) {
            Debug.LogError("Game data corrupt.");
            return;
        }
        
        InitializeApp();
    }

    bool VarsIntegrityOK() {
        return true;
    }
   
    /// <summary>
    /// The core framework comes first because logging, storage and localization are used by
    /// everything after it. LoadResources comes last so that every counted step is in the total
    /// before the content steps report.
    /// </summary>
    void InitializeApp() {
        m_initHelper.InitSWCore();

        m_initHelper.InitCoreServices();
        m_initHelper.InitLuminus();

        m_initHelper.InitAnalytics();
        m_initHelper.InitAllServices();
        m_initHelper.InitSWPeripherals();

        m_initHelper.LoadResources();
    }

    public void notify(ValleRia.Events.Event _ev) {
        DispatchEvent(_ev);
    }

}
