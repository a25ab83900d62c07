/*
 * Signature carrying the new score and any bonuses that came with the change.
 */
using System.Collections.Generic;

public delegate void OnScoreChanged(int _newScore, IList<BonusInfo> _bonus);
