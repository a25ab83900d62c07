/*
 * Unity entry point: on Start it keeps its object across scene loads and hands start-up to a new
 * AppFlowCoordinator.
 */
using UnityEngine;

public class AppInitializer : MonoBehaviour
{
    private AppFlowCoordinator m_coordinator;

    private void Start() {
        // never destroy this object
        DontDestroyOnLoad(this);

        // Start the application setup
        m_coordinator = new AppFlowCoordinator();
        m_coordinator.StartApplication();
    }
}
