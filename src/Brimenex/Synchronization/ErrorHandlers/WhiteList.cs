/*
 * Decides which server errors synchronization may pass over: HandleError is true when the response
 * status is in the set. PolicyBasedSynchronizer stores that answer as whether to continue with the
 * next queued command.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Brimenex.Servercomm;
using Brimenex.Events;
using ValleRia.Logging;

namespace Brimenex.Synchronization.ErrorHandlers
{
	public class WhiteList : ISynchronizationErrorHandler
	{
		private ICollection<ServerResponseStatus> m_whiteList;
		
		public WhiteList(ServerResponseStatus _status): this(new List<ServerResponseStatus> { _status })
		{
		}
		
		public WhiteList(ServerResponseStatus _status1, ServerResponseStatus _status2): this(new List<ServerResponseStatus> { _status1, _status2 })
		{
		}
		
		public WhiteList(ServerResponseStatus _status1, ServerResponseStatus _status2, ServerResponseStatus _status3): this(new List<ServerResponseStatus> { _status1, _status2, _status3 })
		{
		}
		
		public WhiteList(IEnumerable<ServerResponseStatus> _whiteList)
		{
			// A HashSet makes lookups constant time, and duplicate statuses in the input collapse
			// into one entry.
			m_whiteList = new HashSet<ServerResponseStatus>(_whiteList);
		}
		
		#region ISynchronizationErrorHandler
		
		public bool HandleError(ServerError _error)
		{
			return m_whiteList.Contains(_error.ServerResponse.Status);
		}
		
		#endregion
	}
}
