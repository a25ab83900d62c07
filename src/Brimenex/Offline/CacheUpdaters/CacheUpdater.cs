/*
 * Listens on Luminus's internal dispatcher and hands every event to its writers, which keep the
 * cache in step with the resources, state and metrics the client holds, so the next offline
 * start reads them back.
 */
using System;
using System.Collections.Generic;
using ValleRia.Events;

namespace Brimenex.Offline.CacheUpdaters
{
	public class CacheUpdater : IEventReceiver
	{
		private List<ICacheWriter> m_writers;

		public CacheUpdater(List<ICacheWriter> _writers)
		{
			m_writers = _writers;
		}

		public void notify(Event _event)
		{
			foreach(ICacheWriter writer in m_writers)
			{
				try
				{
					writer.Write(_event);
				}
				catch(Exception e)
				{
					Brimenex.Core.Luminus.Logger.Error("Cache writer " + writer + " failed on " + _event.type + ": " + e);
				}
			}
		}
	}
}
