/*
 * Shows one theme row in a shop list. Init binds a resource and its store product, fills the row
 * from them and shades the background by list position. UpdateState sets the translated title, the
 * icon from the theme's atlas and the active marker. When the feature is unlocked it hides both
 * buy buttons; otherwise it shows the IAP and coin buttons as the resource allows. Clicks are
 * forwarded to the OnUnlock, OnPurchase and OnSelect delegates with the bound resource.
 */
using Brimenex.Content.Core;
using ValleRia.AppStores;
using TMPro;
using UnityEngine;

public class ThemeShopItem : MonoBehaviour {
	public TextMeshPro m_title;
	public TextMeshPro m_subtitle;
	public UISprite m_icon;
	public UIButton m_unlockBtn;
	public UIButton m_purchaseBtn;
	public UISprite m_activeIndicator;

	private FriendlyGameResource m_resource;
	private Product m_product;

	public delegate void TierEventHandler (FriendlyGameResource _resource);
	/// <summary>
	/// These are invoked without a null check, so each must be assigned before its button can be
	/// clicked.
	/// </summary>
	public TierEventHandler OnUnlock;
	public TierEventHandler OnPurchase;
	public TierEventHandler OnSelect;

	private Color EvenColor {
		get { return NGUIMath.HexToColor(0x595959ff); }
	}

	private Color OddColor {
		get { return NGUIMath.HexToColor(0x404040ff); }
	}

	private void Awake() {
		int width = SceneViewUtils.RootWidth;
		// Stretches the collider and the widget to the root width, keeping the collider's own
		// height.
		GetComponent<BoxCollider2D>().size = new Vector2( width, GetComponent<BoxCollider2D>().size.y );
		GetComponent<UIWidget>().width = width;
	}

	#region API functions

	public void Init( FriendlyGameResource _resource, Product _product, int _order ) {
		m_resource = _resource;
		m_product = _product;
		UpdateState();
		UpdateWithOrder(_order);
	}

	public void UpdateState() {
		m_title.text = U13BrimenexHelper.Instance.GetThemeTranslation(ThemeID);
		m_subtitle.text = string.Empty;

		UIAtlas atlas = ResourceCache.GetGameObj(GameResourceConsts.GetThemeIconAtlasID(ThemeID)).GetComponent<UIAtlas>();
		m_icon.atlas = atlas;
		m_icon.spriteName = ThemeID;
		// The marker is shown only when the active theme's name equals this row's ThemeID.
		m_activeIndicator.gameObject.SetActive( ThemeSelector.Instance.ActiveTheme.Name == ThemeID );
		if ( U13BrimenexHelper.Instance.IsFeatureUnlocked(m_resource.Name) ) {
			m_purchaseBtn.transform.parent.gameObject.SetActive(false);
			m_unlockBtn.transform.parent.gameObject.SetActive(false);
			
			// Move title down
			Vector3 pos = m_title.transform.localPosition;
			// With no buy buttons, the title is moved to y 0.
			pos.y = 0;
			m_title.transform.localPosition = pos;
		}
		else {
			m_purchaseBtn.transform.parent.gameObject.SetActive(m_resource.IsIAP());
			m_unlockBtn.transform.parent.gameObject.SetActive(m_resource.IsBuyable());
			// The price and coin labels are filled even when IsIAP or IsBuyable leaves their
			// button hidden.
			m_purchaseBtn.GetComponentInChildren<TextMeshPro>().text = GetIAPPrice();
			UpdateLabel(m_unlockBtn, ViewUtils.FormatBigNumber(GetCoinCost()));
		}
	}

	private void UpdateWithOrder( int _order ) {
		// Positions 0, 2 and 4 get EvenColor, and 1, 3 and 5 get OddColor; a negative odd order
		// also gets OddColor, since its remainder is -1.
		Color bgColor = _order%2==0 ? EvenColor : OddColor;
		transform.Find ("bg_row").GetComponent<UITexture>().color = bgColor;
	}

	private void UpdateLabel( UIButton _btn, string str ) {
		// Writes to the first TextMeshPro under the cost_cont child of the button's first UITable.
		_btn.GetComponentInChildren<UITable>().transform.Find("cost_cont").GetComponentInChildren<TextMeshPro>().text = str;
	}

	#endregion

	#region UI Event Handling Functions

	public void OnUnlockClicked() {
		OnUnlock(m_resource);
	}

	public void OnPurchaseClicked() {
		OnPurchase(m_resource);
	}

	public void OnTierClicked() {
		OnSelect(m_resource);
	}

	#endregion

	#region Private / Internal

	public string ThemeID {
		// Derived from the resource name on each access, so it requires Init to have run.
		get { return U13AppConsts.GetThemeIDByResourceName(m_resource.Name); }
	}
	
	private int GetCoinCost() {
		// The coin cost is the coins count in the resource's VirtualCost.
		return m_resource.VirtualCost.GetResourceCount("coins");
	}

	private string GetIAPPrice() {
		return StoreUtils.GetRenderedPrice( m_product );
	}

	#endregion
}
