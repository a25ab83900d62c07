using ValleRia.Events;

namespace Brimenex.Core
{
	/// <summary>
	/// Decides which internal event Luminus passes on to the game: the event itself, another
	/// event, or null for none.
	/// </summary>
	public interface IRelayDecisionMaker
	{
		Event ShouldRelay(Event _event);
	}
}
