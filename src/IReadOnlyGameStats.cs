/*
 * Read-only game counters; LinesRemovedAtOnce maps an int to an int, and MaxLinesRemovedAtOnce is
 * exposed separately from it.
 */
using System.Collections.Generic;

public interface IReadOnlyGameStats
{
    int BlocksPlaced { get; }
    int BlockRotations { get; }
    int LinesRemoved { get; }
    int TilesRemoved { get; }
    IDictionary<int, int> LinesRemovedAtOnce { get; }
    int MaxLinesRemovedAtOnce { get; }
    int MaxTimesBlockRotated { get; }
    IList<ClusterSize> LargestClustersAtOnce { get; }
    ClusterSize LargestLosingCluster { get; }
}
