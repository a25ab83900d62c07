using ValleRia.Events;

namespace ValleRia.Sharing
{
    /// <summary>
    /// Shares a <see cref="Message"/> through one channel (e-mail, a social network, ...).
    /// </summary>
    public interface ISharer
    {
        void Share(Message _message);

        /// <summary>
        /// Shares the message; a sharer that learns the outcome reports it as a
        /// ValleRia.Events.ShareEvent on the dispatcher.
        /// </summary>
        void Share(Message _message, IEventDispatcher _dispatcher);
    }
}
