namespace Brimenex.Commands
{
	/// <summary>
	/// A persistent queue of the commands that wait for synchronization.
	/// </summary>
	public interface ICommandStorage
	{
		int Count { get; }

		void Enqueue(BasicCommand _cmd);

		BasicCommand Peek();

		BasicCommand Dequeue();

		/// <summary>
		/// Reads the queue again from where it is kept (the place may follow the user token).
		/// </summary>
		void Reload();
	}
}
