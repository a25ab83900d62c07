namespace ValleRia.StlAbstraction
{
	/// <summary>
	/// A thread created by Thread.Create; Start runs its body.
	/// </summary>
	public interface IThread
	{
		void Start();
	}
}
