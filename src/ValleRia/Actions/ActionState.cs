/*
 * Stages of an action; Delay's fast-forward switch acts only while Executing.
 */
namespace ValleRia.Actions {
	public enum ActionState {
		NotStarted,
		Executing,
		Complete
	}
}
