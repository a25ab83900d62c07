/*
 * Builds the plain actions the store code chains: a delegate call (with or without an argument) and
 * the dispatch of an event through a given dispatcher.
 */
using System;
using ValleRia.Actions;
using ValleRia.Events;

public static class StandardActionFactory {

    public static IAction CreateDelegate(Action _action) {
        return new DelegateAction(_action);
    }

    public static IAction CreateDelegate<T>(Action<T> _action, T _arg) {
        return new DelegateAction(() => _action(_arg));
    }

    public static IAction CreateDispatchEvent(Event _event, IEventDispatcher _dispatcher) {
        return new DelegateAction(() => _dispatcher.DispatchEvent(_event));
    }
}
