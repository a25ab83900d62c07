/*
 * Gates touches; one BlockTouches overload takes a TimeSpan named _enableAfter.
 */
using System;

public interface ITouchFilter
{
    void AllowTouches();
    void BlockTouches();
    void BlockTouches(TimeSpan _enableAfter);
    void Destroy();
    bool AreTouchesAllowed { get; }
}
