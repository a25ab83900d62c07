namespace ValleRia.Events {
	/// <summary>
	/// A filter that remembers the events it has seen until Reset.
	/// </summary>
	public interface IMemoizedEventBasedFilter : IEventBasedFilter {
		void Reset();
	}
}
