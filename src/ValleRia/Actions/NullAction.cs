namespace ValleRia.Actions {
	/// <summary>
	/// Does nothing and finishes at once.
	/// </summary>
	public class NullAction : AbstractAction {
		protected override void ExecuteNow () {
			Finish ();
		}
	}
}
