/*
 * Bobs the board's tiles up and down in a repeating wave that sweeps across the columns. Start
 * builds a sequence that raises every column, waits the animation duration, lowers them, waits
 * that duration again plus a cycle delay, and repeats. Each raise or lower schedules one timeout
 * per column, so column i starts i per-column delays after the first. Stop aborts the tile
 * animations, the sequence and the pending column timeouts, and a later timeout snaps every height
 * to zero.
 */
using System;
using System.Collections.Generic;
using ValleRia.Actions;
using ValleRia.Tick;

public class IndependentColumnBasedAnimatedBoardHandler : AbstractAnimatedBoardHandler {
	private TimeSpan m_dur, m_delayPerColumn, m_cycleDelay;
	private float m_maxHeight, m_minHeight;
	private Repeat m_repeatAction;
	private List<TickReceiver> m_timeouts;

	public IndependentColumnBasedAnimatedBoardHandler(AnimatedTileBoard _board,
	                                                  float _minHeight, float _maxHeight,
	                                                  TimeSpan _dur, TimeSpan _delayPerColumn, TimeSpan _cycleDelay)
		: base(_board) {
		m_dur = _dur;
		m_delayPerColumn = _delayPerColumn;
		m_cycleDelay = _cycleDelay;
		m_minHeight = _minHeight;
		m_maxHeight = _maxHeight;
		m_timeouts = new List<TickReceiver>();
	}

	public override void Start() {
		m_repeatAction = new SeqBuilder()
			.Add(new DelegateAction(BringUp), m_dur)
			.Add(new DelegateAction(BringDown), m_dur)
			.AddDelay(m_cycleDelay)
			.CreateRepeat(-1);
		m_repeatAction.Execute();
	}

	public override void Stop() {
		foreach (AnimTileView tileView in Board.AllTileViews) {
			tileView.AbortAnimation();
		}

		// Workaround for problems with animations being cancelled immediately.
		TickHelper.SetTimeout(3.0f, delegate(float dt) {
			foreach (AnimTileView tileView in Board.AllTileViews) {
				tileView.SetHeightInstantly(0.0f);
			}
		});

		if (m_repeatAction != null) {
			m_repeatAction.Abort();
		}

		foreach (var tr in m_timeouts) {
			TickHelper.RemoveReceiver(tr);
		}
		m_timeouts.Clear();
	}

	public override void Destroy() {
		Stop();
	}

	void BringUp() {
		Animate(m_maxHeight);
	}

	void BringDown() {
		Animate(m_minHeight);
	}

	void Animate(float _height) {
		int cols = Board.Columns;
		for (int i = 0; i < cols; i++) {
			var columnTiles = Board.GetExistingColumnTiles(i);
			// With a 0.1 s per-column delay, column 3 starts at 0.3 s. columnTiles is declared
			// inside the loop, so each delegate keeps its own column.
			TickReceiver tim = null;
			tim = TickHelper.SetTimeout((float)m_delayPerColumn.TotalSeconds * i, delegate(float dt) {
				m_timeouts.Remove(tim);
				Animate(columnTiles, _height, 0.0);
			});
			// Kept so that Stop can remove timeouts that have not fired yet.
			m_timeouts.Add(tim);
		}
	}

	void Animate(IList<AnimTileView> _columnTiles, float _h, double _delaySec) {
		foreach (AnimTileView tileView in _columnTiles) {
			tileView.SetHeight(_h, m_dur, TimeSpan.FromSeconds(_delaySec), UITweener.Method.EaseInOut, null);
		}
	}
}
