/*
 * Turns a savegame into line-based text and back. Serialize writes each field as a key line
 * followed by a value line, and nested values use their own separators: "††" between rows or
 * items, "$" inside a block, "::" inside a stat pair and "," between swap methods. Unserialize
 * splits the text into a key-to-value dictionary, requires every key in AllKeys, then parses each
 * value. Each failure is logged and gives a null result instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ValleRia.Collections;
using ValleRia.Utils.String;

public class SavegameSerializer
{
  public const string kScore = "score";
  public const string kProgress = "progress";
  public const string kBoard = "board";
  public const string kAvailableBlocks = "blocks";
  public const string kStats = "stats";
  public const string kExtraLives = "extra_lives";
  public const string kSwapUsedMethods = "swap_used_methods";
  public const string kDur = "dur";

  /// <summary>
  /// These are the keys Unserialize requires, and a new list is built on each access. A new field
  /// needs its key here and in both methods.
  /// </summary>
  public static IList<string> AllKeys
  {
    get
    {
      return new List<string>()
      {
        kScore,
        kProgress,
        kBoard,
        kAvailableBlocks,
        kStats,
        kExtraLives,
        kSwapUsedMethods,
        kDur
      };
    }
  }
  public string Serialize(ISavegame _savegame)
  {
    try
    {
      //lines begin with the key, then the value, repeat
      StringBuilder sb = new StringBuilder();
      // Board rows are joined with "††", and Unserialize splits on the same string, dropping empty
      // entries.
      string serializedBoard = StringUtils.Join(BoardUtils.ToTable(_savegame.Board), "††");
      string serializedAvailableBlocks = StringUtils.Join(_savegame.AvailableBlocks.ToList()
        .ConvertAll(block => StringUtils.Join(RawBlockFactory.ToTable(block), "$")), "††");
      // Each stat becomes "key::value", e.g. "alltime_lines_removed_at_once::2:5,3:1", whose value
      // keeps its own single colons and commas.
      string serializedStats =
        StringUtils.Join(
          StatsSerialization.GetSerializedStatsDic(_savegame.Stats).ToList()
            .ConvertAll(pair => pair.Key + "::" + pair.Value), "††");
      
      string serializedUsedSwapingMethods =
        StringUtils.Join(_savegame.PowerupState.SwapBlocksUsedMethods.ToList().ConvertAll(method => method.ToString()),",");

      sb.AppendLine(kScore);
      sb.AppendLine(_savegame.Score.ToString());
      sb.AppendLine(kProgress);
      sb.AppendLine(_savegame.Progress.ToString());
      sb.AppendLine(kBoard);
      sb.AppendLine(serializedBoard);
      sb.AppendLine(kAvailableBlocks);
      sb.AppendLine(serializedAvailableBlocks);
      sb.AppendLine(kStats);
      sb.AppendLine(serializedStats);
      sb.AppendLine(kDur);
      sb.AppendLine(_savegame.Meta.Duration.TotalSeconds.ToString());
      sb.AppendLine(kExtraLives);
      sb.AppendLine(_savegame.PowerupState.ExtraLivesAvailable.ToString());
      sb.AppendLine(kSwapUsedMethods);
      // The last value gets no trailing newline, so the text has an even number of lines. An extra
      // newline would leave an unpaired empty line and make Unserialize fail.
      sb.Append(serializedUsedSwapingMethods);
      return sb.ToString();
    }
    catch (Exception ex)
    {
      SWLogger.Error("Error while serializing savegame info. Will return null string. "+ex);
      return null;
    }
  }

  public ISavegame Unserialize(string _serialized)
  {
    Dictionary<string, string> dic = new Dictionary<string, string>();
    IList<string> lines = new List<string>();
    
    try
    {
      // Lines are read in pairs, key then value. An odd line count makes lines[i+1] throw and a
      // null input throws at Split, and both are caught below. A repeated key keeps its last
      // value.
      lines = _serialized.Split(Environment.NewLine, StringSplitOptions.None).ToList();
      for (int i = 0; i < lines.Count; i += 2)
      {
        string key = lines[i];
        string value = lines[i+1];
        dic[key] = value;
      }
    }
    catch (Exception ex)
    {
      SWLogger.Error("Error while loading savegame info. Will return null savegame. "+
                     "Serialized savegame: "+_serialized + 
                     "\nLines: "+lines.Dump() +
                     "\n Error: " + ex);
      return null;
    }
    
    // Extra keys are ignored, but a single missing key rejects the whole save.
    foreach (string key in AllKeys)
    {
      if (!dic.ContainsKey(key))
      {
        SWLogger.Error("Error while parsing savegame info. Will return null savegame. " +
                       "Missing key: "+key +", dic:"+dic.Dump());
        return null;
      }
    }
    
    try
    {
      // Missing stat entries, unparsable numbers or unknown swap method names throw in here and
      // end in the null return below.
      int score = Convert.ToInt32(dic[kScore]);
      int progress = Convert.ToInt32(dic[kProgress]);
      Board board = BoardUtils.FromTable(dic[kBoard].Split("††", StringSplitOptions.RemoveEmptyEntries).ToList());
      IList<Block> availableBlocks = dic[kAvailableBlocks].Split("††", StringSplitOptions.RemoveEmptyEntries).ToList()
        .ConvertAll(str => RawBlockFactory.FromTable(str.Split("$", StringSplitOptions.RemoveEmptyEntries).ToList(),
          RawBlockFactory.SpacePolicy.WithoutDividers));
      IReadOnlyGameStats stats = StatsSerialization.UnserializeStatsDic(
        dic[kStats].Split("††", StringSplitOptions.RemoveEmptyEntries).ToList().ConvertAll(pair => pair.Split("::", StringSplitOptions.None).ToList()).ToDictionary(item => item[0], item => item[1]));
      double durSec = Convert.ToDouble(dic[kDur]);
      int extraLives = Convert.ToInt32(dic[kExtraLives]);
      // The value is trimmed first so an empty or whitespace-only value gives an empty list. Names
      // must match the enum exactly, as ToString wrote them.
      IList<BlockSwapPurchaseMgr.Method> usedApplyingMethod = dic[kSwapUsedMethods].Trim().Split(",",StringSplitOptions.RemoveEmptyEntries).ToList().ConvertAll(
        str => (BlockSwapPurchaseMgr.Method)Enum.Parse(typeof(BlockSwapPurchaseMgr.Method),str));
      return new Savegame()
      {
        Board = board,
        AvailableBlocks = availableBlocks,
        Progress = progress,
        Score = score,
        Stats = stats,
        PowerupState = new PowerupState(extraLives,usedApplyingMethod),
        Meta = new SavegameMeta(TimeSpan.FromSeconds(durSec))
      };
    }
    catch (Exception ex)
    {
      SWLogger.Error("Error while parsing savegame info. Will return null savegame. "+
      "Serialized savegame: "+_serialized + " dic: "+dic.Dump()+"\n\n Error: "+ex);
      return null;
    }
  }
}
