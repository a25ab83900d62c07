/*
 * The outcome an ActionComplete reports: ran to its end, or aborted.
 */
namespace ValleRia.Actions {
	public enum ActionCompletionResult {
		Completed,
		Aborted
	}
}
