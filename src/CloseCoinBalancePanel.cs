/*
 * Closes the coin balance panel, if one is open, and finishes at once.
 */
public class CloseCoinBalancePanel : ClosePanelByName {

    public CloseCoinBalancePanel() : base(PanelName.CoinBalance) {
    }
}
