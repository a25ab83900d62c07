/// <summary>
/// Carries a game's stats and score, together with coin balances, lose conditions and power-up use
/// set after construction. The new coin balance is derived as previous plus earned, so 120 previous
/// and 30 earned give 150. The parameterless form starts from empty stats and a score of zero.
/// </summary>
public class GameResults {
	private IReadOnlyGameStats m_stats;
	private int m_score;
	private int m_previousCoins;
	private int m_earnedCoins;
	private LoseConditions m_loseConditions;
	private IReadOnlyPowerUpUseStats m_powerUpUse;

	public GameResults() : this(new EventAwareGameStats(), 0) {}

	public GameResults(IReadOnlyGameStats _stats, int _score) {
		m_stats = _stats;
		m_score = _score;
	}

	public void SetLoseConditions(LoseConditions _conditions) {
		m_loseConditions = _conditions;
	}

	public void SetCoindAdvancement(int _previous, int _newlyEarned) {
		m_previousCoins = _previous;
		m_earnedCoins = _newlyEarned;
	}

	public void SetPowerUpUse(IReadOnlyPowerUpUseStats _powerUpUse) {
		m_powerUpUse = _powerUpUse;
	}

	public IReadOnlyGameStats Stats { get { return m_stats; } }
	public int Score { get { return m_score; } }
	public int PreviousCoinBalance { get { return m_previousCoins; } }
	public int NewCoinBalance { get { return m_previousCoins + m_earnedCoins; } }
	public int EarnedCoins { get { return m_earnedCoins; } }
	public LoseConditions LoseConditions { get { return m_loseConditions; } }
	public IReadOnlyPowerUpUseStats PowerUpUse { get { return m_powerUpUse; } }
}
