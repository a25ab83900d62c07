/*
 * Routes game events to both a progress total and a stats accumulator. Each event first adds the
 * value returned by its registered rule, if one exists. The matching stats handler then receives
 * the event info cast to the type it expects, and the updated stats are logged.
 */
using System;
using System.Collections.Generic;
using ValleRia.Logging;

public class GameProgressMgr {
	private IDictionary<SignificantEvent, Func<object, int>> m_stepValueByEvent;
	private int m_currentProgress;
	private EventAwareGameStats m_stats;

	public GameProgressMgr() {
		m_stepValueByEvent = new Dictionary<SignificantEvent, Func<object, int>>();
		m_currentProgress = 0;
		m_stats = new EventAwareGameStats();
	}

	/// <summary>
	/// Registering a second rule for the same event replaces the first. The method returns this so
	/// calls can be chained.
	/// </summary>
	public GameProgressMgr AddStepRule(SignificantEvent _event, Func<object, int> _rule) {
		m_stepValueByEvent[_event] = _rule;
		return this;
	}

	public void ResetProgress(int _progress) {
		m_currentProgress = _progress;
	}

	/// <summary>
	/// Replaces the accumulator with a new one seeded from the snapshot. A null snapshot gives
	/// empty stats.
	/// </summary>
	public void ResetStats(IReadOnlyGameStats _stats) {
		m_stats = new EventAwareGameStats(_stats);
	}

	public void HandleSignificantEvent(SignificantEvent _event, object _info = null) {
		Func<object, int> func;
		if (m_stepValueByEvent.TryGetValue(_event, out func)) {
			m_currentProgress += func(_info);
		}

		// Each `as` cast yields null when the info is of another type. Events with no case here
		// only affect progress.
		switch (_event) {
		case SignificantEvent.BlockPlaced:
			m_stats.HandleBlockPlaced(_info as BlockPlacement);
			break;
		case SignificantEvent.BlockRotated:
			m_stats.HandleBlockRotated(_info as Block);
			break;
		case SignificantEvent.LineRemoved:
			m_stats.HandleLinesRemoved(_info as List<LineInfo>);
			break;
		case SignificantEvent.BoardHasNewState: {
			m_stats.HandleNewBoardState(_info as Board);
			break;
		}
		}

		Logger.Info("Stats: " + m_stats);
	}

	public int CurrentProgress { get { return m_currentProgress; } }
	public EventAwareGameStats Stats { get { return m_stats; } }
}
