/*
 * The last access time the backend reported (Luminus.LastAccess, from the brimenex_last_access
 * metric); DateTime.MinValue while there is none.
 */
using System;
using Brimenex.Core;
using ValleRia.Utils.Time;

namespace Brimenex.Utils
{
	public class BrimenexLastAccessProvider : ILastAccessProvider
	{
		private static BrimenexLastAccessProvider s_instance;

		public static BrimenexLastAccessProvider Instance
		{
			get
			{
				if(s_instance == null)
				{
					s_instance = new BrimenexLastAccessProvider();
				}
				return s_instance;
			}
		}

		public DateTime LastAccessUTC
		{
			get { return Luminus.Instance.LastAccess; }
		}
	}
}
