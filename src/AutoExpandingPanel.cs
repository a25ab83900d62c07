/*
 * Stretches the background and header/footer sprites to the root view size on wake, and fits the
 * content panel into the height left over.
 */
using UnityEngine;
using ValleRia.Core;

// Script for dynamically expanding/shrinking spritex based on device resolution

public class AutoExpandingPanel : MonoBehaviour {
	public UISprite m_bgSprite;
    public UISprite m_headerFooterSprite;
    public UIPanel m_contentPanel;

    public static int ScrollPanelSpacing {
        get { return 156; }
    }

	void Awake() {
		// Only a height mismatch triggers the resize; a width difference alone leaves everything
		// as is.
		if (m_bgSprite.height != SceneViewUtils.RootHeight) {
            // A 1136-tall root gives a 980-tall content panel.
            m_contentPanel.SetRect(0, 0, SceneViewUtils.RootWidth, SceneViewUtils.RootHeight - ScrollPanelSpacing);
		    m_contentPanel.Refresh();

		    m_bgSprite.height = SceneViewUtils.RootHeight;
		    m_bgSprite.width = SceneViewUtils.RootWidth;
		    m_bgSprite.MakePixelPerfect();

            m_headerFooterSprite.height = SceneViewUtils.RootHeight;
		    m_headerFooterSprite.width = SceneViewUtils.RootWidth;
		    m_headerFooterSprite.MakePixelPerfect();
		}
	}
}
