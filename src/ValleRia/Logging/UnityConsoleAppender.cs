namespace ValleRia.Logging {
	/// <summary>
	/// Writes log lines to the Unity console: warnings as warnings, Error and above as errors.
	/// </summary>
	public class UnityConsoleAppender : IAppender {
		public void Append(LogLevel _level, string _line) {
			if (_level >= LogLevel.Error) {
				UnityEngine.Debug.LogError(_line);
			} else if (_level == LogLevel.Warn) {
				UnityEngine.Debug.LogWarning(_line);
			} else {
				UnityEngine.Debug.Log(_line);
			}
		}
	}
}
