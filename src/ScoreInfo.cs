/*
 * Accumulates points per score reason, plus one params object per reason, for a single scoring
 * event. Scores are stored as doubles and truncated to int only when read.
 */
using System.Collections.Generic;
using System.Linq;
using ValleRia.Collections;
using ValleRia.Utils;

public sealed class ScoreInfo
{
	private readonly Dictionary<ScoreReason, double>	m_info;
	private readonly Dictionary<ScoreReason, object>	m_params;

	public ScoreInfo(ScoreType _type)
	{
		m_type = _type;
		m_info = new Dictionary<ScoreReason, double>();
		m_params = new Dictionary<ScoreReason, object>();
	}

	public ScoreInfo(ScoreType _type, ScoreReason _reason, double _score) : this(_type)
	{
		AddScore(_reason, _score);
	}

	public ScoreInfo AddScore(ScoreReason _reason, double _score, object _params = null)
	{
		double existing;
		m_info.TryGetValue(_reason, out existing);
		// Points add up across calls for the same reason, and a missing key reads as 0. Params are
		// overwritten instead, so the last call's params win.
		m_info[_reason] = existing + _score;
		m_params[_reason] = _params;

		return this;
	}

	public ScoreType ScoreType 	{ get { return m_type; } }
	/// <summary>
	/// Sums the doubles before truncating, so the result can differ from the sum of AllScores. Two
	/// scores of 0.6 give 1 here but 0 and 0 there.
	/// </summary>
	public int TotalScore 		{ get { return (int) m_info.ToList().ConvertAll(item => item.Value).Sum(); } }

	public Dictionary<ScoreReason, int> AllScores
	{ 
		get 
		{ 
			return m_info.ToDictionary(
									   item => item.Key,
									   item => (int)item.Value
			                          ); 
		} 
	}

	public Pair<ScoreReason, int> GetFactor(ScoreReason _reason)
	{
		double score;

		// Returns null when the reason was never scored.
		if(!m_info.TryGetValue(_reason, out score))
			return null;

		return new Pair<ScoreReason, int>(_reason, (int)score);
	}

	public TK GetFactorParams<TK>(ScoreReason _reason)
	{
		object param;

		if(!m_params.TryGetValue(_reason, out param))
			return default(TK);

		// The cast must match the type stored through AddScore, or it throws.
		return (TK)param;
	}

	public Pair<ScoreReason, int> GetHighestFactorExluding(params ScoreReason[] _excluded)
	{
		Dictionary<ScoreReason, int> allFactors = AllScores;

		foreach(ScoreReason excluded in _excluded)
		{
			allFactors.Remove(excluded);
		}

		// OrderBy is stable, so among equal scores the one enumerated last wins. When nothing is
		// left, LastOrDefault gives null.
		return allFactors.ToList().
				ConvertAll(item => new Pair<ScoreReason, int>(item.Key, item.Value)).
				OrderBy(item => item.Second).
				LastOrDefault();
	}

	public Pair<ScoreReason, int> HighestFactor
	{
		get
		{
			return GetHighestFactorExluding();
		}	
	}

	public override string ToString()
	{
		return string.Format(
		"[ScoreInfo: ScoreType={0}, TotalScore={1}, AllScores={2}, Params={3}]", 
		ScoreType, 
		TotalScore, 
		AllScores.Dump(), 
		m_params.Dump()
		);
	}

	private readonly ScoreType m_type;
}
