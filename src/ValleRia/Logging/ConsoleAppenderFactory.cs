namespace ValleRia.Logging {
	/// <summary>
	/// Gives the appender that writes to the console of the running platform.
	/// </summary>
	public class ConsoleAppenderFactory {
		public IAppender Appender {
			get { return new UnityConsoleAppender(); }
		}
	}
}
