namespace ValleRia.Logging {
	/// <summary>
	/// Severity of a log line, from the least to the most severe.
	/// </summary>
	public enum LogLevel {
		Debug,
		Info,
		Notice,
		Warn,
		Error,
		Critical,
		Alert
	}
}
