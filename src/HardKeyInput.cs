/*
 * Routes hardware Back (Escape) and Menu key presses to registered callbacks. The static
 * HardKeyInput facade forwards every call to one handler built in its static constructor, which is
 * StandardHardKeyInput. That handler subscribes itself to the tick agent and polls both keys on
 * each tick. Handlers form one stack per key, and only the most recently added one runs on a
 * press, so a newer registration shadows older ones until it is removed. HardKeyHelper adds or
 * removes a back and menu pair together.
 */
using System;
using System.Collections.Generic;

using ValleRia.Actions;
using ValleRia.Collections;
using ValleRia.Core;
using ValleRia.Tick;


public static class HardKeyInput {
    private static IHardKeyInput s_handler;
    /// <summary>
    /// Runs on first use of HardKeyInput, so the handler subscribes to SW.TickAgent at that moment.
    /// </summary>
    static HardKeyInput() {
        s_handler = CreateHandler();
    }

    private static IHardKeyInput CreateHandler() {
        return new StandardHardKeyInput();
    }

    public static void AddBackHandler(Action _action) {
        s_handler.AddBackHandler(_action);
    }

    public static void AddMenuHandler(Action _action) {
        s_handler.AddMenuHandler(_action);
    }

    public static void RemoveBackHandler(Action _action) {
        s_handler.RemoveBackHandler(_action);
    }

    public static void RemoveMenuHandler(Action _action) {
        s_handler.RemoveMenuHandler(_action);
    }
}

/// <summary>
/// Accepts and discards every registration, so no key callback ever runs through it.
/// </summary>
public class NOOPHardKeyInput : IHardKeyInput {

    public void AddBackHandler(Action _action) {
    }

    public void AddMenuHandler(Action _action) {
    }

    public void RemoveBackHandler(Action _action) {
    }

    public void RemoveMenuHandler(Action _action) {
    }
}

public class StandardHardKeyInput : IHardKeyInput, ITickListener {
    private List<Action> m_onBackHandlers;
    private List<Action> m_onMenuHandlers;

    /// <summary>
    /// Key states from the previous tick, kept so presses are detected on the transition only.
    /// </summary>
    private bool m_prevBackPressed;
    private bool m_prevMenuPressed;

    public StandardHardKeyInput() {
        m_onBackHandlers = new List<Action>(3);
        m_onMenuHandlers = new List<Action>(3);

        SW.TickAgent.AddListener(this);
    }

    /// <summary>
    /// Holding Escape from frame 1 through frame 5 triggers once, on frame 1, because the previous
    /// state stays true until release. Analytics is reported before the handler runs.
    /// </summary>
    public void Tick(float _dt) {
        bool _isBackPressed = UnityEngine.Input.GetKey(UnityEngine.KeyCode.Escape);
        bool _isMenuPressed = UnityEngine.Input.GetKey(UnityEngine.KeyCode.Menu);

        if (!m_prevBackPressed && _isBackPressed) {
            U13Analytics.Instance.HardwareBackKeyPressed(null);
            ProcessEvent(m_onBackHandlers);
        }

        if (!m_prevMenuPressed && _isMenuPressed) {
            U13Analytics.Instance.HardwareMenuKeyPressed(null);
            ProcessEvent(m_onMenuHandlers);
        }

        m_prevBackPressed = _isBackPressed;
        m_prevMenuPressed = _isMenuPressed;

    }

    /// <summary>
    /// Only the last handler runs and earlier ones are skipped. With back handlers [A, B], a press
    /// calls B; after B is removed, the next press calls A. An empty list does nothing.
    /// </summary>
    private void ProcessEvent(List<Action> _actions) {
        if (_actions.Count == 0) {
            return;
        }

        Action _topAction = _actions[_actions.Count - 1];

        SWLogger.Info($"Executing action for hardware key, on target: <b>{_topAction.Target}</b>");

        _topAction();
    }

    /// <summary>
    /// A handler already present keeps its original position, so re-adding it does not bring it
    /// back to the top.
    /// </summary>
    public void AddBackHandler(Action _action) {
        if (!m_onBackHandlers.Contains(_action)) {
            m_onBackHandlers.Add(_action);
        }

        Dump("AddBackHandler", m_onBackHandlers);
    }

    public void AddMenuHandler(Action _action) {
        if (!m_onMenuHandlers.Contains(_action)) {
            m_onMenuHandlers.Add(_action);
        }

        Dump("AddMenuHandler", m_onMenuHandlers);
    }

    /// <summary>
    /// Removes the first equal delegate and does nothing if it is absent; because adds reject
    /// duplicates, that is the only copy.
    /// </summary>
    public void RemoveBackHandler(Action _action) {
        m_onBackHandlers.Remove(_action);
        Dump("RemoveBackHandler", m_onBackHandlers);
    }

    public void RemoveMenuHandler(Action _action) {
        m_onMenuHandlers.Remove(_action);
        Dump("RemoveMenuHandler", m_onMenuHandlers);
    }

    /// <summary>
    /// Logs the target object of every remaining handler after each add or remove.
    /// </summary>
    private void Dump(string _event, List<Action> _actions) {
        SWLogger.Info(
                "<color=cyan>HardKeyInput</color> after action: <color=black>" + _event + "</color> --> " +
                _actions.ConvertAll(item => item.Target).Dump());
    }
}

public static class HardKeyHelper {
    public static void RegisterButtonHandlers(Action _backAction, Action _menuAction) {
        HardKeyInput.AddBackHandler(_backAction);
        HardKeyInput.AddMenuHandler(_menuAction);
    }

    public static void UnregisterButtonHandlers(Action _backAction, Action _menuAction) {
        HardKeyInput.RemoveBackHandler(_backAction);
        HardKeyInput.RemoveMenuHandler(_menuAction);
    }
}
