using ValleRia.Events;

namespace Brimenex.ConnectionMode
{
	/// <summary>
	/// One condition of the composite connection mode: asked with every event whether the client
	/// may be online, and told when the mode switches.
	/// </summary>
	public interface IConnectionAvailability
	{
		bool ShouldSwitchToOnline(Event _ev);

		void OnSwitchToOnline();

		void OnSwitchToOffline();
	}
}
