using System;

namespace ValleRia.StlAbstraction
{
	/// <summary>
	/// Creates background threads (over System.Threading.Thread) whose body gets the thread
	/// itself as argument; a background thread does not keep the process alive.
	/// </summary>
	public class Thread : IThread
	{
		private System.Threading.Thread m_thread;

		private Thread(Action<IThread> _body)
		{
			m_thread = new System.Threading.Thread(() => _body(this));
			m_thread.IsBackground = true;
		}

		public static IThread Create(Action<IThread> _body)
		{
			return new Thread(_body);
		}

		public void Start()
		{
			m_thread.Start();
		}
	}
}
