/*
 * Keeps one game-facing dispatcher alive across Luminus resets. The static instance is created
 * when the class is first used, and its constructor subscribes to Luminus.Instance at that moment,
 * which creates the singleton if it does not exist yet. Every event from Luminus is re-dispatched
 * to the proxy's own listeners. When the reset event arrives, the proxy subscribes to the new
 * instance, so game listeners attached here keep receiving events without subscribing again.
 */
using ValleRia.Events;

namespace Brimenex.Core
{
    /// <summary>
    /// This class is a convenience dispatcher that provides a static instance for early-add
    /// Brimenex listeners that should not be forcibly rendered to only that class scope, but also
    /// survive the possibility of the Luminus instance being Reset().
    /// <remarks>This class starts to listen to the Luminus singleton at construction phase,
    /// so defining the static instance should come after Luminus.Setup(), for example.</remarks>
    /// </summary>
    public class LuminusDispatchProxy : EventDispatcher, IEventReceiver
    {
        /// <summary>
        /// Initialised with the class, so subscribing to Luminus happens on the first access to the
        /// proxy.
        /// </summary>
        static LuminusDispatchProxy instance = new LuminusDispatchProxy();
        public static LuminusDispatchProxy Instance { get { return instance; } }

        private LuminusDispatchProxy()
        {
            StartListening();
        }

        private void StartListening()
        {
            Luminus.Instance.AddListener(this);
        }

        /// <summary>
        /// Receives and dispatches the passed in event.
        /// Restart the listening is the event signals that the Luminus instance was reset.
        /// </summary>
        /// <param name="_event"></param>
        public void notify(Event _event)
        {
            // Reset clears the singleton before it dispatches this event, so StartListening here
            // attaches to a freshly created instance.
            if(_event.type == "BrimenexInstanceWasReset")
            {
                StartListening();
            }

            // Every event is forwarded, including the reset event, so listeners on the proxy also
            // learn about the reset.
            DispatchEvent(_event);
        }
    }
}
