/*
 * Shows the end-of-game results. It takes the first direct child of the active "UI Root" object
 * that has a ResultPanel, activates it, and passes it the results, the best-score flag, the lose
 * conditions and the completion callback. The action finishes at once on both paths, and logs an
 * error when no panel exists, so the sequence never waits for the panel.
 */
using UnityEngine;
using ValleRia.Actions;

public class ShowResultsAction : AbstractAction {

	private GameResults m_results;
	private bool m_isBestScore;
	private LoseConditions m_loseConditions;
	private System.Action m_onResultsFullyShown;

	public ShowResultsAction( GameResults _results, bool _isBestScore, LoseConditions _loseConditions, System.Action _onResultsFullyShown ) {
		m_results = _results;
		m_isBestScore = _isBestScore;
		m_loseConditions = _loseConditions;
		m_onResultsFullyShown = _onResultsFullyShown;
	}

	override protected void ExecuteNow() {

		GameObject root = GameObject.Find("UI Root");

		for(int i = 0; i < root.transform.childCount; i ++ ) {
			ResultPanel panel = root.transform.GetChild(i).GetComponent<ResultPanel>();
			if( panel != null ) {
				panel.gameObject.SetActive(true);
				panel.Show(m_results, m_isBestScore, m_loseConditions, m_onResultsFullyShown);
				Finish();
				return;
			}
		}

		ValleRia.Logging.Logger.Error("Cannot find 'UI Root/ResultPanel' in the scene.");

		Finish();
	}
}
