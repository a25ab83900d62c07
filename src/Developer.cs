using System;
using System.Collections.Generic;
using System.Linq;
using ValleRia.Core;
using ValleRia.Tick;
using ValleRia.Utils.Timeout;
using UnityEngine;

public static class Developer
{
    #region getters
    private static readonly List<GodMove> s_godSequence = new List<GodMove>
    {
        GodMove.Left,
        GodMove.Left,
        GodMove.Right,
        GodMove.Right,
        GodMove.Right,
        GodMove.Left,
        GodMove.Left,
        GodMove.Right,
        GodMove.Left,
        GodMove.Left,
        GodMove.Right,
        GodMove.Left,
        GodMove.Right,
    };
    #endregion

    #region fields

    private static bool s_devModeActive = false;

    private static bool s_cheatsActive = false;
    #endregion

    static Developer()
    {
        s_devModeActive = IsDevMode;
        s_cheatsActive = IsDevMode;
        s_godMoves = new List<GodMove>();
    }

    #region God mode

    /// <summary>
    /// Gets a value indicating whether this instance is dev mode.
    /// </summary>
    /// <value><c>true</c> if this instance is dev mode; otherwise, <c>false</c>.</value>
    public static bool IsDevMode
    {
        get
        {
            return Debug.isDebugBuild || s_devModeActive;
        }
    }

    /// <summary>
    /// Enables the cheats.
    /// </summary>
    public static void EnableCheats()
    {
        s_cheatsActive = true;
    }

    /// <summary>
    /// Disables the cheats.
    /// </summary>
    public static void DisableCheats()
    {
        s_cheatsActive = false;
    }

    public static void EnableDevMode()
    {
        s_devModeActive = true;
    }

    public static void DisbleDevMode()
    {
        s_devModeActive = false;
    }

    /// <summary>
    /// Checks if cheats are enabled
    /// </summary>
    public static bool CheatsAreEnabled
    {
        get
        {
            return s_cheatsActive;
        }
    }

    public enum GodMove
    {
        Left = 1,
        Right = 2,
    }

    private static List<GodMove> s_godMoves;
    private static TickReceiver s_godMoveTimeout;

    /// <summary>
    /// Adds a new move to the list of going
    /// moves and activates god mode if the 
    /// correct sequence was made
    /// </summary>
    /// <param name="_move">Left or Right</param>
    public static bool AddGodMove(GodMove _move)
    {
        s_godMoves.Add(_move);

        TimeoutUtils.RemoveTimeout(s_godMoveTimeout);

        s_godMoveTimeout = TimeoutUtils.SetTimeout(TimeSpan.FromSeconds(3), (f) =>
        {
            s_godMoves.Clear();
        });

        bool result = AreGodMovesValid();

        if (result)
        {
            s_devModeActive = result;

            SWLogger.Notice("God mode activated!");
        }

        return result;
    }

    private static bool AreGodMovesValid()
    {
        string currentMoves = string.Join
        (
            ",",
            s_godMoves.ConvertAll<string>(item => item.ToString()).ToArray()
        );

        string correctMoves = string.Join
        (
            ",",
            s_godSequence.ConvertAll<string>(item => item.ToString()).ToArray()
        );

        return currentMoves == correctMoves;
    }

    #endregion
}
