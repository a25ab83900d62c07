/*
 * Savegame metadata holding the game's duration as a TimeSpan.
 */
using System;

public interface ISavegameMeta
{
    TimeSpan Duration { get; }
}
