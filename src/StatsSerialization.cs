/*
 * Converts game statistics to and from strings. GetSerializedStatsDic and UnserializeStatsDic map
 * stats to a key-to-string dictionary for SavegameSerializer. The smaller helpers encode nested
 * values as "a:b" pairs joined by commas, and StorageBasedStats also uses them for single stored
 * keys. GamesPlayed has a key here but is left out of both dictionary methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValleRia.Logging;
using ValleRia.Utils.String;

public class StatsSerialization
{
  public const string kBlocksPlaced = "alltime_blocks_placed";
  public const string kBlockRotations = "alltime_block_rotations";
  public const string kLinesRemoved = "alltime_lines_removed";
  public const string kTilesRemoved = "alltime_tiles_removed";
  public const string kLinesRemovedAtOnce = "alltime_lines_removed_at_once";
  public const string kMaxTimesBlockRotated = "alltime_max_times_block_rotated";
  public const string kLargestClustersAtOnce = "alltime_largest_clusters_at_once";
  public const string kLargestLosingCluster = "alltime_largest_losing_cluster";
  public const string kGamesPlayed = "alltime_games_played";

  /// <summary>
  /// Builds one entry per stat except GamesPlayed, using the same keys UnserializeStatsDic reads.
  /// </summary>
  public static IDictionary<string,string> GetSerializedStatsDic(IReadOnlyGameStats _stats)
  {
    return new Dictionary<string, string>()
    {
      { kBlocksPlaced, _stats.BlocksPlaced.ToString() },
      { kBlockRotations, _stats.BlockRotations.ToString() },
      { kLinesRemoved, _stats.LinesRemoved.ToString() },
      { kTilesRemoved, _stats.TilesRemoved.ToString() },
      { kLinesRemovedAtOnce, SerializeLinesRemovedAtOnce(_stats.LinesRemovedAtOnce) },
      { kMaxTimesBlockRotated, _stats.MaxTimesBlockRotated.ToString() },
      { kLargestLosingCluster, SerializeClusterSize(_stats.LargestLosingCluster) },
      { kLargestClustersAtOnce, SerializeClusterSizeList(_stats.LargestClustersAtOnce) },
    };
  }

  /// <summary>
  /// Every key is read through the indexer, so a missing key throws, and an unparsable losing
  /// cluster makes .Value throw. SavegameSerializer catches both and returns a null savegame.
  /// </summary>
  public static IReadOnlyGameStats UnserializeStatsDic(IDictionary<string, string> _dic)
  {
    return new MemoizedGameStats
    {
      BlocksPlaced = Convert.ToInt32(_dic[kBlocksPlaced]),
      BlockRotations = Convert.ToInt32(_dic[kBlockRotations]),
      LinesRemoved = Convert.ToInt32(_dic[kLinesRemoved]),
      TilesRemoved = Convert.ToInt32(_dic[kTilesRemoved]),
      LinesRemovedAtOnce = ParseLinesRemovedAtOnce(_dic[kLinesRemovedAtOnce]),
      MaxTimesBlockRotated = Convert.ToInt32(_dic[kMaxTimesBlockRotated]),
      LargestClustersAtOnce = ParseClusterSizeList(_dic[kLargestClustersAtOnce]),
      LargestLosingCluster = ParseClusterSize(_dic[kLargestLosingCluster]).Value
    };
  }

  /// <summary>
  /// Entries that fail ParseClusterSize are skipped, so "1:4,bad,2:7" yields two sizes. Null or
  /// empty input yields an empty list.
  /// </summary>
  public static IList<ClusterSize> ParseClusterSizeList(string _serialized)
  {
    if (_serialized == null)
    {
      return new List<ClusterSize>();
    }

    List<string> categories = _serialized.Split(",", StringSplitOptions.RemoveEmptyEntries).ToList();
    if (categories.Count == 0)
    {
      return new List<ClusterSize>();
    }
    List<ClusterSize> ret = new List<ClusterSize>();
    foreach (string serializedSize in categories)
    {
      ClusterSize? size = ParseClusterSize(serializedSize);
      if (size == null) continue;
      ret.Add(size.Value);
    }
    return ret;
  }
  
  /// <summary>
  /// Writes each size as "type:size" joined by commas, e.g. "1:4,2:7", the form
  /// ParseClusterSizeList reads.
  /// </summary>
  public static string SerializeClusterSizeList(IList<ClusterSize> _list)
  {
    List<ClusterSize> list = _list.ToList();
    return string.Join(",", list.ConvertAll(SerializeClusterSize).ToArray());
  }

  /// <summary>
  /// Returns null rather than throwing when the input is null, when the split throws, or when the
  /// split does not yield exactly two ints, e.g. "1:4:9" or "5".
  /// </summary>
  public static ClusterSize? ParseClusterSize(string _serialized)
  {
    if (_serialized == null)
    {
      return null;
    }
    List<int> split;
    try
    {
      split = _serialized.Split<int>(":", StringSplitOptions.RemoveEmptyEntries).ToList();
      if (split.Count != 2)
      {
        Logger.Error("Cluster size serialized string must have 2 int parameters separated by a ':', string=" + _serialized, null);
        return null;
      }
    }
    catch (Exception)
    {
      Logger.Error("Cluster size serialized string must have 2 int parameters separated by a ':', string=" + _serialized, null);
      return null;
    }
    // The first number is cast back to TileBaseType, mirroring the int cast in
    // SerializeClusterSize.
    return new ClusterSize((TileBaseType) split[0], split[1]);
  }

  public static string SerializeClusterSize(ClusterSize _size)
  {
    return string.Format("{0}:{1}", (int) _size.TileType, _size.Size);
  }

  /// <summary>
  /// Parses "lines:count" pairs, e.g. "2:5,4:1" gives {2: 5, 4: 1}, and a repeated key keeps its
  /// last count. Unlike the cluster list, one bad entry such as "3" makes the whole result an empty
  /// dictionary.
  /// </summary>
  public static IDictionary<int, int> ParseLinesRemovedAtOnce(string _serialized)
  {
    if (_serialized == null)
    {
      return new Dictionary<int, int>();
    }

    try
    {
      List<string> categories = _serialized.Split(",", StringSplitOptions.RemoveEmptyEntries).ToList();
      if (categories.Count == 0)
      {
        return new Dictionary<int, int>();
      }
      
      Dictionary<int, int> ret = new Dictionary<int, int>();
      foreach (string cat in categories)
      {
        List<int> split = cat.Split<int>(":", StringSplitOptions.RemoveEmptyEntries).ToList();
        ret[split[0]] = split[1];
      }
      return ret;
    }
    catch (Exception)
    {
      SWLogger.Error("Exception when parsing Stats:LinesRemovedAtOnce from storage: " + _serialized);
      return new Dictionary<int, int>();
    }
  }

  /// <summary>
  /// Null becomes an empty string, which ParseLinesRemovedAtOnce reads back as an empty dictionary.
  /// Pair order follows the dictionary's enumeration.
  /// </summary>
  public static string SerializeLinesRemovedAtOnce(IDictionary<int, int> _dic)
  {
    if (_dic == null)
    {
      return string.Empty;
    }

    List<KeyValuePair<int, int>> pairs = _dic.ToList();
    
    return StringUtils.Join(pairs.ConvertAll(pair => pair.Key + ":" + pair.Value), ",");
  }
}
