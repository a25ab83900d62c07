/*
 * Wraps a ManualCountingLastAccessProvider and subscribes itself to the dispatch proxy when
 * constructed. Each "GameMetricsUpdate" event resets the wrapped provider, and reads pass straight
 * through to it.
 */
using System;
using Brimenex.Core;
using Brimenex.Events;
using Brimenex.Utils;
using ValleRia.Events;
using ValleRia.Utils.Time;
using ValleRia.Logging;

namespace Brimenex.Utils
{
	/* Provides the last access time, resetting it whenever the game metrics change
	 */
	public class AutoUpdateOnlineLastAccessProvider : ILastAccessProvider, IEventReceiver
	{
		private ManualCountingLastAccessProvider m_internalProvider;
		
		public AutoUpdateOnlineLastAccessProvider(ManualCountingLastAccessProvider _internalProvider)
		{
			m_internalProvider = _internalProvider;
			
			LuminusDispatchProxy.Instance.AddListener(this);
		}
		
		public DateTime LastAccessUTC { get { return m_internalProvider.LastAccessUTC; } }
		
		private void ResetProvider()
		{
			// The reset value comes from the BrimenexLastAccessProvider singleton at the moment of
			// the event.
			m_internalProvider.Reset(BrimenexLastAccessProvider.Instance.LastAccessUTC);
		}
		
		#region IEventReceiver
		
		public void notify(Event _event)
		{
			if (_event.type == "GameMetricsUpdate")
				ResetProvider();
		}
		#endregion
	}
}
