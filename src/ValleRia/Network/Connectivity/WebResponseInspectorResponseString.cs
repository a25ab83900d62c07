/*
 * Checks a web response body against an expected string and dispatches the verdict as a
 * WebResponseInspectionComplete. The whole body is read into memory, then compared by exact
 * equality or by substring, depending on the matching type. A null response always yields false.
 */
using System;
using System.IO;
using ValleRia.Events;
using ValleRia.Network.Connectivity.Events;
using ValleRia.StlAbstraction.Net;

namespace ValleRia.Network.Connectivity {
	public class WebResponseInspectorResponseString : EventDispatcher, IWebResponseInspector {
		private string m_responseString;

		private ContentMatchingType m_matchingType;

		public WebResponseInspectorResponseString(string _responseString, ContentMatchingType _matchingType = ContentMatchingType.Equals)
		{
			m_responseString = _responseString;
			m_matchingType = _matchingType;
		}

		#region IWebResponseInspector

		public void ValidateResponse(IWebResponse _response)
		{
			if(_response != null)
			{
				using(Stream stream = _response.GetResponseStream())
				{
					// StreamReader's default encoding applies, with byte order mark detection.
					StreamReader reader = new StreamReader(stream);
					string responseStr = reader.ReadToEnd();
					BroadcastResponse(MatchesResponse(responseStr));
				}
			}
			else
			{
				BroadcastResponse(false);
			}
		}

		#endregion

		/// <summary>
		/// Both comparisons are ordinal and case-sensitive: with expected text "Success", a body
		/// "&lt;p&gt;Success&lt;/p&gt;" passes Contains but fails Equals. An unknown matching type
		/// throws instead of dispatching anything.
		/// </summary>
		private bool MatchesResponse(string _str)
		{
			switch(m_matchingType)
			{
			case ContentMatchingType.Equals:
				return _str == m_responseString;
			case ContentMatchingType.Contains:
				return _str.Contains(m_responseString);
			default:
				throw new ArgumentOutOfRangeException();
			}
		}

		private void BroadcastResponse(bool _valid)
		{
			DispatchEvent(new WebResponseInspectionComplete(_valid));
		}
	}
}
