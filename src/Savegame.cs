/*
 * Plain data holder for one saved game; AbstractSavegameStorage.Save builds it and
 * SavegameSerializer reads and writes it. The copy constructor assigns each reference as is, so
 * the board, block list, stats, power-up state and meta are shared with the source rather than
 * duplicated.
 */
using System;
using System.Collections.Generic;
using ValleRia.Collections;
using ValleRia.IO;
using ValleRia.PersistentStorage;
using ValleRia.StlAbstraction;

public class Savegame : ISavegame
{
  private Board m_board;
  private IList<Block> m_availableBlocks;
  private int m_progress;
  private int m_score;
  private IReadOnlyGameStats m_stats;
  private IPowerUpState m_powerupState;
  private ISavegameMeta m_meta;

  public Savegame()
  {
    // Only power-up state and meta get defaults, while Board, AvailableBlocks and Stats stay null
    // until set. A null AvailableBlocks makes Serialize throw internally and return null.
    m_powerupState = new PowerupState();
    m_meta = new SavegameMeta();
  }
  public Savegame(ISavegame _savegame)
  {
    m_board = _savegame.Board;
    m_availableBlocks = _savegame.AvailableBlocks;
    m_progress = _savegame.Progress;
    m_score = _savegame.Score;
    m_stats = _savegame.Stats;
    m_powerupState = _savegame.PowerupState;
    m_meta = _savegame.Meta;
  }

  /// <summary>
  /// Copies whatever savegame the provider returns from GetSavegameState.
  /// </summary>
  public Savegame(ISaveGameInfoProvider _provider) : this(_provider.GetSavegameState())
  {
  }

  public Board Board
  {
    get { return m_board; }
    set { m_board = value; }
  }

  public IList<Block> AvailableBlocks
  {
    get { return m_availableBlocks; }
    set { m_availableBlocks = value; }
  }

  public int Progress
  {
    get { return m_progress; }
    set { m_progress = value; }
  }

  public int Score
  {
    get { return m_score; }
    set { m_score = value; }
  }

  public IReadOnlyGameStats Stats
  {
    get { return m_stats; }
    set { m_stats = value; }
  }

  public IPowerUpState PowerupState
  {
    get { return m_powerupState; }
    set { m_powerupState = value; }
  }

  public ISavegameMeta Meta
  {
    get { return m_meta; }
    set { m_meta = value; }
  }
}
