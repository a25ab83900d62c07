/*
 * Button sets for panels as bit flags, so one value can hold several buttons.
 */
using System;

[Flags]
public enum PanelButtonType
{
    /// <summary>
    /// Bits start at 1 &lt;&lt; 1, so Yes is 2 and OKCancelType is 2 | 4 = 6; OKType equals Yes and
    /// cannot be told apart from it.
    /// </summary>
    Yes         = 1 << 1,
    No          = 1 << 2,
    OKType      = Yes,
    OKCancelType = Yes | No,

    Back        = 1 << 3,
    Forward     = 1 << 4,
    Restart     = 1 << 5,
    BackRestartType = Back | Restart,

    Rate        = 1 << 6,
    Report      = 1 << 7,
    ThumbsUp    = 1 << 8,
    ThumbsDown  = 1 << 9,
    ThumbsUpDownType = ThumbsUp | ThumbsDown,
    Video       = 1 << 10,
    Survey      = 1 << 11,
    VideoCancelType = Video | No,

    BuyWithCoins = 1 << 12,
    BuyWithIAP   = 1 << 13,
}
