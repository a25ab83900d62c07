namespace ValleRia.Actions {
	/// <summary>
	/// A step that runs now or over time. Implementations (see AbstractAction) are also event
	/// dispatchers and send ActionComplete when they finish or are aborted.
	/// </summary>
	public interface IAction {
		void Execute();
		void Abort();
		void Reset();
		void SetExecutionSpeed(ExecutionSpeed _speed, bool _recursive = true);
		ActionState State { get; }
		bool CanAbortWhileExecuting { get; }
	}
}
