/*
 * An event that names one of four standard server requests. Luminus.notify maps Login to Login,
 * GetResources to RequestResources, GetState to RequestUserState and GetMetrics to RequestMetrics.
 */
using ValleRia.Events;

namespace Brimenex.Events
{
    /// <summary>
    /// A <see cref="ValleRia.Events.Event"/> to signify that Luminus should issue a server request.
    /// </summary>
    public class CommandDirective : Event
    {
        /// <summary>
        /// The type string differs from the class name, and this value, not the class name, is what
        /// Luminus.notify compares against.
        /// </summary>
        public const string EVENT_ID = "CommandType";

        /// <summary>
        /// Describes the various possible server requests.
        /// </summary>
        public enum Type
        {
            Login,
            GetResources,
            GetState,
            GetMetrics
        }

        private CommandDirective.Type m_type;

        /// <summary>
        /// Initializes a new instance of the <see cref="Brimenex.Events.CommandDirective"/> class.
        /// </summary>
        public CommandDirective(CommandDirective.Type _type) : base(CommandDirective.EVENT_ID)
        {
            m_type = _type;
        }

        /// <summary>
        /// Gets the command type.
        /// </summary>
        /// <value>The command type.</value>
        public CommandDirective.Type CommandType
        {
            get
            {
                return m_type;
            }
        }
    }
}
