/*
 * Opens the device mail composer by building a mailto URL from the message's to, cc, bcc, subject
 * and body entries and passing it to Application.OpenURL. The recipient is escaped with
 * Uri.EscapeDataString, so reserved characters such as '@' and ',' become percent-encoded. The
 * other fields go through the ToQueryString extension.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ValleRia.Utils;
using ValleRia.Events;
using ValleRia.Social;

namespace ValleRia.Sharing
{
	/// <summary>
	/// Shares through the 'mailto' url scheme.
	/// Unity <see href="https://docs.unity3d.com/ScriptReference/Application.OpenURL.html"/>. 
	/// iOS <see href="https://developer.apple.com/library/content/featuredarticles/iPhoneURLScheme_Reference/MailLinks/MailLinks.html#//apple_ref/doc/uid/TP40007899-CH2-SW1"/>.
	/// Android email support <see href="https://developer.android.com/guide/components/intents-common.html#Email"/>.
	/// </summary>
	public class MailtoEmailSharer : ISharer
	{
		public MailtoEmailSharer()
		{
		}

		public void Share(Message _message, IEventDispatcher _eventDispatcher)
		{
			// The dispatcher is not passed on, so no ShareEvent follows a mail share.
			Share(_message);
		}

		public void Share(Message _message)
		{
			StringBuilder _urlBuilder = new StringBuilder("mailto:");
			_urlBuilder.Append(Uri.EscapeDataString(_message["to"]));
			_urlBuilder.Append("?");
			Dictionary<string, string> _parameters = new Dictionary<string, string>();
			_parameters["cc"] = _message["cc"];
			_parameters["bcc"] = _message["bcc"];
			_parameters["subject"] = _message["subject"];
			_parameters["body"] = _message["body"];
			_urlBuilder.Append(_parameters.ToQueryString());
			UnityEngine.Application.OpenURL(_urlBuilder.ToString());
		}
	}
}
