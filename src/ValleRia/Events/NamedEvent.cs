namespace ValleRia.Events {
	/// <summary>
	/// An event that carries nothing but its name, for listeners that only react to the type.
	/// </summary>
	public class NamedEvent : Event {
		public NamedEvent(string _name) : base(_name) {}
	}
}
