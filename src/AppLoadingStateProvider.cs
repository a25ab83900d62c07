/*
 * Holds the current start-up stage. It is NotStarted until AppInitHelper.SetState writes it,
 * including on BrimenexInitHelper's behalf.
 */
using UnityEngine;

public class AppLoadingStateProvider {
    private AppLoadingState m_state;

    public AppLoadingStateProvider() {
        m_state = AppLoadingState.NotStarted;
    }

    public AppLoadingState State {
        get {
            return m_state;
        }
        set {
            m_state = value;
        }
    }
}
