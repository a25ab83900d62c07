using ValleRia.Sharing;

namespace ValleRia.Events {
	/// <summary>
	/// The outcome of sharing a message, sent by the sharers on the dispatcher they were given.
	/// </summary>
	public class ShareEvent : Event {

		public const string EVENT_ID = "ShareEvent";

		public enum ShareResult {
			Success,
			Failure,
			CancelledByUser
		}

		public ShareEvent(Message _message, ShareResult _result) : base(EVENT_ID) {
			Message = _message;
			Result = _result;
		}

		public Message Message { get; private set; }
		public ShareResult Result { get; private set; }

		public override string ToString () {
			return string.Format("[ShareEvent: Result={0}, Message={1}]", Result, Message);
		}
	}
}
