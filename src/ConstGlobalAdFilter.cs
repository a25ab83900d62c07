/*
 * Global ad filter that gives the same answer for every placement, fixed at construction, and
 * ignores the placement passed in.
 */
using System.Runtime.CompilerServices;
using ValleRia.Ads;
using ValleRia.Logging;

public class ConstGlobalAdFilter : IGlobalAdFilter {
	private bool m_allow;

	public ConstGlobalAdFilter (bool _allow) {
		m_allow = _allow;
	}

	#region IGlobalAdFilter implementation

	public bool AllowAds (AdPlacement _placement) {
		return m_allow;
	}

	#endregion

}
