/*
 * Small panel showing the player's coins beside a purchase prompt (e.g. the block swap offer).
 * PanelFactory creates it and calls Init with the balance; CloseCoinBalancePanel closes it.
 */
using TMPro;

public class CoinBalancePanel : AbstractPanel {
    public TextMeshPro m_coinsLabel;

    public override string PanelID { get { return PanelName.CoinBalance; } }

    public void Init(int _coins) {
        m_coinsLabel.text = ViewUtils.FormatBigNumber(_coins);
        Ready();
    }

    protected override void AwakeCustom() {}
    protected override void InitializeCustom() {}
    protected override void EnableCustom() {}
    protected override void DisableCustom() {}
    protected override void OnCloseCustom(OnCloseDestroyPolicy _policy) {}
}
