/*
 * Runs actions one after another while the scene and the latest modal panel name stay as they were
 * when a snapshot was taken. The snapshot is taken at creation or at execution, as
 * InitialSceneCalculationPoint selects. A 300 ms interval polls for changes and latches an
 * invalidated flag, and the scene is checked again before each next action. On a change, the
 * optional clear action runs and the sequence finishes without running the rest. Aborting stops
 * polling and aborts the running action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValleRia.Events;
using ValleRia.Scenes;
using ValleRia.Tick;

namespace ValleRia.Actions
{
	public class SameSceneOnlySequencialAction : AbstractAction {

		public enum InitialSceneCalculationPoint {
			OnCreation,
			OnExecution
		}

		private ISceneManager m_scenes;
		private IActiveModalPanelProvider m_panels;

		private IScene m_initialScene;
		private string m_initialPanelName;
		private InitialSceneCalculationPoint m_initialPoint;

		private Queue<IAction> m_sequence;
		private IList<IAction> m_originalList;

		private IAction m_clearAction;
		private IAction m_currentAction;

		private bool m_invalidated;

		private TickReceiver m_interval;

		public SameSceneOnlySequencialAction(ISceneManager _scenes, InitialSceneCalculationPoint _initialPoint, params IAction[] _actions) : this(_scenes, new NOOPModalPanelProvider(), _initialPoint, _actions) {}

		public SameSceneOnlySequencialAction(ISceneManager _scenes, IActiveModalPanelProvider _panels, InitialSceneCalculationPoint _initialPoint, params IAction[] _actions) {
			m_scenes = _scenes;
			m_panels = _panels;

			// The list is kept so Reset can rebuild the queue and speed changes reach every
			// action, including ones already finished.
			m_originalList = _actions.ToList ();
			m_initialPoint = _initialPoint;
			m_sequence = new Queue<IAction> (m_originalList);

			if (m_initialPoint == InitialSceneCalculationPoint.OnCreation) {
				TakeSnapshot ();
			}
		}

		public static SameSceneOnlySequencialAction WithClearAction(IAction _clearAction, ISceneManager _scenes, InitialSceneCalculationPoint _initialPoint, params IAction[] _actions) {
			var ret = new SameSceneOnlySequencialAction (_scenes, _initialPoint, _actions);
			ret.SetClearAction (_clearAction);
			return ret;
		}

		public static SameSceneOnlySequencialAction WithClearAction(IAction _clearAction, ISceneManager _scenes, IActiveModalPanelProvider _panels, InitialSceneCalculationPoint _initialPoint, params IAction[] _actions) {
			var ret = new SameSceneOnlySequencialAction (_scenes, _panels, _initialPoint, _actions);
			ret.SetClearAction (_clearAction);
			return ret;
		}

		public void SetClearAction(IAction _action) {
			m_clearAction = _action;
		}

		#region AbstractAction impl
		protected override void ExecuteNow () {
			if (m_initialPoint == InitialSceneCalculationPoint.OnExecution) {
				TakeSnapshot ();
			}

			StartTrackingChanges ();
			CheckExecuteNext ();
		}

		private void StartTrackingChanges() {
			m_interval = TickHelper.SetInterval (TimeSpan.FromMilliseconds (300), TrackChanges);
		}

		private void TakeSnapshot() {
			// We set it here as maybe the parent hasn't been created at constructor time
			m_initialScene = m_scenes.CurrentScene;
			m_initialPanelName = m_panels.LatestPanelName;
		}

		private void TrackChanges(float _dt) {
			// Scenes are compared by reference and panels by name. The first difference sets
			// m_invalidated, which stays set until Reset, and stops the interval.
			if (CurrentScene != m_initialScene || LatestPanel != m_initialPanelName) {
				m_invalidated = true;
				ClearInterval ();
			}
		}

		private void ClearInterval() {
			TickHelper.RemoveReceiver (m_interval);
		}

		private void DoFinish() {
			ClearInterval ();
			Finish ();
		}

		private void CheckExecuteNext() {
			// The empty check comes first, so once the last action completes the sequence finishes
			// without running the clear action, even if the scene has changed.
			if (!HasMoreActions) {
				DoFinish ();
				return;
			}

			// This also checks the live scene and panel, so a change since the last poll is caught
			// before the next action starts.
			if (SceneHasChanged) {
				if (m_clearAction != null) {
					m_clearAction.Execute ();
				}
				DoFinish ();
				return;
			}

			m_currentAction = m_sequence.Dequeue ();
			// The next step is chained to the current action's ActionComplete and stops once this
			// sequence is aborted. An action that completes synchronously starts the next one from
			// within this call.
			DispatchHelper<ActionComplete>.ListenOnce ((IEventDispatcher)m_currentAction, (ActionComplete ev) => { if (!WasAborted) CheckExecuteNext (); });
			m_currentAction.Execute ();
		}

		#region Utilities - Getters
		private bool HasMoreActions { get { return m_sequence.Count > 0; } }
		private bool SceneHasChanged { get { return m_invalidated || CurrentScene != m_initialScene || LatestPanel != m_initialPanelName; } }
		private IScene CurrentScene { get { return m_scenes.CurrentScene; } }
		private string LatestPanel { get { return m_panels.LatestPanelName; } }
		#endregion

		#endregion

		/// <summary>
		/// Rebuilds the queue from the original list and clears the invalidated flag; the snapshot
		/// is taken again only on execution or creation, as configured.
		/// </summary>
		public override void Reset () {
			m_sequence = new Queue<IAction> (m_originalList);
			m_currentAction = null;
			m_invalidated = false;
			base.Reset ();
		}

		#region AbstractAction impl
		public override bool CanAbortWhileExecuting { get { return true; } }

		/// <summary>
		/// Stops the polling interval and aborts the running action; the base Abort then finishes
		/// this sequence.
		/// </summary>
		protected override void AbortCustom () {
			ClearInterval ();
			if (m_currentAction != null) {
				m_currentAction.Abort ();
			}
		}

		protected override void ApplyNormalSpeed (bool _recursive) {
			foreach (var action in m_originalList) {
				action.SetExecutionSpeed (ExecutionSpeed.Normal, _recursive);
			}
		}
		protected override void ApplyFastForwardSpeed (bool _recursive) {
			foreach (var action in m_originalList) {
				action.SetExecutionSpeed (ExecutionSpeed.FastForward, _recursive);
			}
		}
		#endregion

	}
}
