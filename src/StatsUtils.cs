/*
 * Helper that reads the line-clear histogram.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;

public static class StatsUtils {

	/// <summary>
	/// Returns the largest key, meaning the most lines cleared in one event, and ignores the
	/// counts. Keys {1,2,4} give 4, and a null or empty histogram gives 0.
	/// </summary>
	public static int GetMaxLinesRemovedAtOnce(IDictionary<int, int> _linesRemovedAtOnce) {
		if (_linesRemovedAtOnce == null || _linesRemovedAtOnce.Count() == 0) {
			return 0;
		}
		return _linesRemovedAtOnce.ToList().ConvertAll(pair => pair.Key)
			.OrderByDescending(lineCount => lineCount).First();
	}
}
