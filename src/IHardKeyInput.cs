using System;

/// <summary>
/// Registers and removes handlers for the back and menu hardware keys.
/// </summary>
public interface IHardKeyInput
{
    void AddBackHandler(Action _action);
    void AddMenuHandler(Action _action);
    void RemoveBackHandler(Action _action);
    void RemoveMenuHandler(Action _action);
}
