/*
 * Exposes all-time stats as properties, and each stored property reads or writes one key through
 * SW.Storage on every access, with no caching. WriteAll copies a snapshot into storage property by
 * property, and ReadAll reads every property once into a MemoizedAppStats. Collection and cluster
 * values go through the string formats of StatsSerialization, and MaxLinesRemovedAtOnce is derived
 * and never stored.
 */
using System.Collections.Generic;
using ValleRia.Core;

public class StorageBasedStats : IRawAppStats
{
  public void WriteAll(IReadOnlyAppStats _stats)
  {
    // These are nine separate storage writes, and the collection and cluster values are re-encoded
    // to strings on the way.
    BlocksPlaced = _stats.BlocksPlaced;
    BlockRotations = _stats.BlockRotations;
    LinesRemoved = _stats.LinesRemoved;
    TilesRemoved = _stats.TilesRemoved;
    LinesRemovedAtOnce = _stats.LinesRemovedAtOnce;
    MaxTimesBlockRotated = _stats.MaxTimesBlockRotated;
    LargestClustersAtOnce = _stats.LargestClustersAtOnce;
    LargestLosingCluster = _stats.LargestLosingCluster;
    GamesPlayed = _stats.GamesPlayed;
  }

  public IReadOnlyAppStats ReadAll()
  {
    // Each property is read here once, and its stored string parsed once.
    return new MemoizedAppStats()
    {
      BlocksPlaced = BlocksPlaced,
      BlockRotations = BlockRotations,
      LinesRemoved = LinesRemoved,
      TilesRemoved = TilesRemoved,
      LinesRemovedAtOnce = LinesRemovedAtOnce,
      MaxTimesBlockRotated = MaxTimesBlockRotated,
      LargestClustersAtOnce = LargestClustersAtOnce,
      LargestLosingCluster = LargestLosingCluster,
      GamesPlayed = GamesPlayed
    };
  }

  public int BlocksPlaced
  {
    get { return SW.Storage.Get(StatsSerialization.kBlocksPlaced, 0); }
    set { SW.Storage.Set(StatsSerialization.kBlocksPlaced, value); }
  }

  public int BlockRotations
  {
    get { return SW.Storage.Get(StatsSerialization.kBlockRotations, 0); }
    set { SW.Storage.Set(StatsSerialization.kBlockRotations,value); }
  }
  
  public int LinesRemoved
  {
    get { return SW.Storage.Get(StatsSerialization.kLinesRemoved, 0); }
    set { SW.Storage.Set(StatsSerialization.kLinesRemoved,value); }
  }
  
  public int TilesRemoved
  {
    get { return SW.Storage.Get(StatsSerialization.kTilesRemoved, 0); }
    set { SW.Storage.Set(StatsSerialization.kTilesRemoved,value); }
  }
  
  public IDictionary<int, int> LinesRemovedAtOnce
  {
    // An empty fallback string splits into no entries, so an unset key gives an empty dictionary.
    get { return StatsSerialization.ParseLinesRemovedAtOnce(SW.Storage.Get(StatsSerialization.kLinesRemovedAtOnce, string.Empty)); }
    set { SW.Storage.Set(StatsSerialization.kLinesRemovedAtOnce, StatsSerialization.SerializeLinesRemovedAtOnce(value)); }
  }

  public int MaxLinesRemovedAtOnce
  {
    // This is recomputed from a fresh parse of LinesRemovedAtOnce on each read, and it has no
    // setter and no key of its own.
    get { return StatsUtils.GetMaxLinesRemovedAtOnce(LinesRemovedAtOnce); }
  }

  public int MaxTimesBlockRotated
  {
    get { return SW.Storage.Get(StatsSerialization.kMaxTimesBlockRotated, 0); }
    set { SW.Storage.Set(StatsSerialization.kMaxTimesBlockRotated, value); }
  }

  public IList<ClusterSize> LargestClustersAtOnce
  {
    // Each get returns a freshly parsed list, so changing that list does not touch storage; assign
    // the property to save.
    get { return StatsSerialization.ParseClusterSizeList(SW.Storage.Get(StatsSerialization.kLargestClustersAtOnce, string.Empty)); }
    set { SW.Storage.Set(StatsSerialization.kLargestClustersAtOnce, StatsSerialization.SerializeClusterSizeList(value)); }
  }

  public ClusterSize LargestLosingCluster
  {
    get
    {
      // With null as the fallback, an unset or malformed value makes ParseClusterSize return null,
      // and the getter then returns default(ClusterSize).
      ClusterSize? ret = StatsSerialization.ParseClusterSize(SW.Storage.Get<string>(StatsSerialization.kLargestLosingCluster, null));
      return ret != null ? ret.Value : default(ClusterSize);
    }
    set { SW.Storage.Set(StatsSerialization.kLargestLosingCluster, StatsSerialization.SerializeClusterSize(value)); }
  }

  public int GamesPlayed
  {
    get { return SW.Storage.Get(StatsSerialization.kGamesPlayed, 0); }
    set { SW.Storage.Set(StatsSerialization.kGamesPlayed, value); }
  }
}
