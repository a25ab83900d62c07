using System.Collections.Generic;

namespace Brimenex.Authentication
{
	/// <summary>
	/// Keeps which authentication methods are active (linked to the current user) and which
	/// were active before.
	/// </summary>
	public interface IAuthStorage
	{
		void ActivateMethod(string _method, string _uuid);
		void DeactivateMethod(string _method);
		void DeactivateAllMethods();

		IList<AuthMethodInfo> ActiveMethods { get; }
		IList<AuthMethodInfo> PastMethods { get; }

		bool MethodIsNowActive(string _method);
		bool MethodIsNowInactive(string _method);
		bool MethodHasEverBeenActive(string _method);

		/// <summary>
		/// The active info of the method, else its past info, else null; _active tells which.
		/// </summary>
		AuthMethodInfo GetMethodInfo(string _method, out bool _active);
	}
}
