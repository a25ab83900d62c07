namespace ValleRia.Logging {
	/// <summary>
	/// Where formatted log lines are written.
	/// </summary>
	public interface IAppender {
		void Append(LogLevel _level, string _line);
	}
}
