/*
 * Speed set through IAction.SetExecutionSpeed; at FastForward, Delay skips its wait.
 */
namespace ValleRia.Actions {
	public enum ExecutionSpeed {
		Normal,
		FastForward
	}
}
