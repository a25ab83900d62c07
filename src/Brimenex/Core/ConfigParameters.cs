/*
 * An immutable pair made of an optional event dispatcher and an optional command processor runner.
 * Either one may be null, and Empty leaves both null.
 */
using Brimenex.Commands;

namespace Brimenex.Core
{
    public sealed class ConfigParameters
    {
        /// <summary>
        /// A shared instance built with the parameterless constructor, so both properties return
        /// null.
        /// </summary>
        public static readonly ConfigParameters Empty = new ConfigParameters();

        private ValleRia.Events.IEventDispatcher m_eventDispatcher;
        private ICommandProcessorRunner m_luminusRunner;

        public ValleRia.Events.IEventDispatcher EventDispatcher {
            get { return m_eventDispatcher; }
        }

        public ICommandProcessorRunner LuminusProcessorRunner
        {
            get { return m_luminusRunner; }
        }

        /// <summary>
        /// Chains to the two-argument constructor, so all three constructors set their fields in
        /// one place.
        /// </summary>
        public ConfigParameters() : this(null, null) {}

        public ConfigParameters(ValleRia.Events.IEventDispatcher _eventDispatcher) : this(_eventDispatcher, null) {}

        public ConfigParameters(ValleRia.Events.IEventDispatcher _eventDispatcher, ICommandProcessorRunner _luminusRunner)
        {
            m_eventDispatcher = _eventDispatcher;
            m_luminusRunner = _luminusRunner;
        }
    }
}
