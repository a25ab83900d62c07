/*
 * An event that carries one boolean telling whether the submitted authentication input was
 * accepted. Receivers recognise it by comparing the event's type string with EVENT_ID.
 */
using ValleRia.Events;

namespace Brimenex.Events
{
    /// <summary>
    /// Communicates the result of the submitted authentication input.
    /// </summary>
    public class AuthSubmitResult : Event
    {
        /// <summary>
        /// This string is passed to the base Event as the type, which is the value listeners match
        /// on.
        /// </summary>
        public const string EVENT_ID = "AuthSubmitResult";

        /// <summary>
        /// Whether the submitted direct user input was successfully validated.
        /// </summary>
        public readonly bool Success;

        /// <summary>
        /// Initializes a new instance of the <see cref="Brimenex.Events.AuthSubmitResult"/> class.
        /// </summary>
        public AuthSubmitResult(bool _success) : base(EVENT_ID)
        {
            Success = _success;
        }

        public override string ToString()
        {
            return string.Format("[AuthSubmitResult Success={0}]", Success);
        }
    }
}
