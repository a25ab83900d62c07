/*
 * Posts a message to the user's social feed through FBHelper.Feed and reports the outcome as a
 * ShareEvent on a dispatcher. The event is raised from the Feed callback, not when Share returns.
 */
using System.Linq;
using ValleRia.Events;
using ValleRia.Social;
using ValleRia.Utils;

namespace ValleRia.Sharing
{
	public class FacebookSharer : ISharer
	{
		public FacebookSharer()
		{
		}

		public void Share(Message _message)
		{
			// Uses a dispatcher created here, and the caller keeps no reference to it.
			Share(_message, new ValleRia.Events.EventDispatcher());
		}

		public void Share(Message _message, IEventDispatcher _eventDispatcher)
		{
			ShareLoggedIn(_message, _eventDispatcher);
		}

		private void ShareLoggedIn(Message _message, IEventDispatcher _eventDispatcher)
		{
			// Only the first link is posted. An empty Links sequence makes First throw
			// InvalidOperationException before Feed is called.
			string _messageLink = _message.Links.First().AbsoluteUri;
			ValleRia.Social.FBHelper.Feed(
				string.Empty,
				_messageLink,
				_message["link_name"],
				_message["link_caption"],
				_message["description"],
				_message["picture"],
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				null, // user generated string
				(_result) => {
					DispatchShareEvent(_message, _eventDispatcher, _result.FailureReason);
			 	});
		}

		private void OnInitComplete()
		{
		}
		
		private void DispatchShareEvent(Message _message, IEventDispatcher _eventDispatcher, FailureReason _failureReason)
		{
			ShareEvent.ShareResult _result;
			// NoError and any reason not listed below count as Success.
			switch(_failureReason)
			{
				case FailureReason.Failed:
					_result = ValleRia.Events.ShareEvent.ShareResult.Failure;
					break;
				case FailureReason.CancelledByUser:
					_result = ValleRia.Events.ShareEvent.ShareResult.CancelledByUser;
					break;
				case FailureReason.NoError:
				default:
					_result = ValleRia.Events.ShareEvent.ShareResult.Success;
					break;
			}
			_eventDispatcher.DispatchEvent(new ValleRia.Events.ShareEvent(_message, _result));
		}
	}
}
