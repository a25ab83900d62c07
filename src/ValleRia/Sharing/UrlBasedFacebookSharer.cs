/*
 * Opens the social network's web feed dialog in a browser. It puts the app ID and the message's
 * link_name, link_caption, description and picture into the query string of a fixed dialog URL.
 */
using System.Collections.Generic;
using ValleRia.Events;
using ValleRia.Utils;

namespace ValleRia.Sharing
{
	/// <summary>
	/// Shares a message using Facebook sharing URL scheme.
	/// <see href="https://developers.facebook.com/docs/sharing/reference/feed-dialog"/>.
	/// </summary>
	public class UrlBasedFacebookSharer : ISharer
	{
		private string m_appId;

		public UrlBasedFacebookSharer(string _appId)
		{
			m_appId = _appId;
		}

		public void Share(Message _message, IEventDispatcher _dispatcher)
		{
			Share(_message);
		}

		public void Share(Message _message)
		{
			Dictionary<string, string> _parameters = new Dictionary<string, string> {
				{"app_id", m_appId},
				{"name", _message["link_name"]},
				{"caption", _message["link_caption"]},
				{"description", _message["description"]},
				{"picture", _message["picture"]},
			};
			// Takes only the first link. With no links, the link parameter is left out of the URL.
			foreach (var uri in _message.Links)
			{
				// We only have one link.
				_parameters["link"] = uri.AbsoluteUri;
				break;
			}
			string _url = "https://www.facebook.com/dialog/feed?" + _parameters.ToQueryString();
			UnityEngine.Application.OpenURL(_url);
		}
	}
}
