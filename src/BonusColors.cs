/*
 * Maps each score bonus type to a fixed set of four packed 32-bit colors: one each for the message
 * text, the score text and their 3D variants.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A plain value type that stores the four colors exactly as given, with no conversion.
/// </summary>
public struct BonusColorScheme
{
    public UInt32 MessageColor;
    public UInt32 Message3DColor;
    public UInt32 ScoreColor;
    public UInt32 Score3DColor;

    public BonusColorScheme(UInt32 _messageColor, UInt32 _message3DColor, UInt32 _scoreColor, UInt32 _score3DColor)
    {
        MessageColor = _messageColor;
        Message3DColor = _message3DColor;
        ScoreColor = _scoreColor;
        Score3DColor = _score3DColor;
    }
}

public static class BonusColors
{
    public static BonusColorScheme GetScheme(ScoreBonusType _type)
    {
        // The dictionary indexer throws KeyNotFoundException for any ScoreBonusType without an
        // entry, and only four types are listed below.
        return s_swatches[_type];
    }

    private static Dictionary<ScoreBonusType, BonusColorScheme> s_swatches = new Dictionary<ScoreBonusType, BonusColorScheme>()
    {
        {ScoreBonusType.BoardCleared, new BonusColorScheme(0xCC5F29ff, 0x7A322Aff, 0xB35324ff, 0x5B2924ff)},
        {ScoreBonusType.SameColorLinesRemoved, new BonusColorScheme(0xCC5266ff, 0x7C3137ff, 0xB34759ff, 0x5C282Cff)},

        {ScoreBonusType.LargeClustersInRemovedLine, new BonusColorScheme(0xEDC532ff, 0xB27E37ff, 0xD4AF2Cff, 0x86602Dff)},
        {ScoreBonusType.MultipleLinesRemoved, new BonusColorScheme(0x85CC52ff, 0x437C31ff, 0x74B347ff, 0x345C28ff)},
    };
}
