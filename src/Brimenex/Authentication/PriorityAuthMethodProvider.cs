/*
 * Picks the selected auth method by walking a priority list of method names and returning the
 * active stored method that matches the earliest-listed name, or null when nothing matches.
 */
using System.Collections.Generic;
using ValleRia.Logging;

namespace Brimenex.Authentication
{

	public class PriorityAuthMethodProvider : ISelectedAuthMethodProvider
	{
		IList<string> m_methodPriority;
		IAuthStorage m_authStorage;
		
		public PriorityAuthMethodProvider(IList<string> _methodPriority, IAuthStorage _authStorage)
		{
			m_methodPriority = _methodPriority;
			m_authStorage = _authStorage;
		}
		
		public AuthMethodInfo AuthenticationInfo
		{
			get
			{
				// The priority list order wins over storage order. For example, priority [a, b]
				// with active methods [b, a] returns a.
				foreach(var priorityMethod in m_methodPriority)
				{
					foreach(var activeMethod in Storage.ActiveMethods)
					{
						if(activeMethod.Method==priorityMethod) return activeMethod;
					}
				}
				return null;
			}
		}
		
		public IDictionary<string, string> Metadata{ get { return null; }}

		private IAuthStorage Storage { get { return m_authStorage; } }
	}

}
