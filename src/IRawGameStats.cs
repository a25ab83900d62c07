/*
 * Writable counterpart of IReadOnlyGameStats: every counter gains a setter, except
 * MaxLinesRemovedAtOnce, which stays read-only and is not redeclared here.
 */
using System.Collections.Generic;

public interface IRawGameStats : IReadOnlyGameStats
{
    int BlocksPlaced { get; set; }
    int BlockRotations { get; set; }
    int LinesRemoved { get; set; }
    int TilesRemoved { get; set; }
    IDictionary<int, int> LinesRemovedAtOnce { get; set; }
    int MaxTimesBlockRotated { get; set; }
    IList<ClusterSize> LargestClustersAtOnce { get; set; }
    ClusterSize LargestLosingCluster { get; set; }
}
