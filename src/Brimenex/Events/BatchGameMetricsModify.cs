/*
 * A request event that asks for several game metric changes at once, each one described by a
 * MetricModificationData entry. The parameterless constructor starts with an empty list so a
 * serializer can create the object and fill it. The other constructor stores the caller's list as
 * it is, and ModificationData returns that same list, so changes to it show up in the event.
 */
using System.Collections.Generic;
using ValleRia.Events;
using Brimenex.GameMetrics;

namespace Brimenex.Events
{
	/// <summary>
	/// Request Brimenex to modify a variety of game metrics.
  /// Similar to <see cref="GameMetricsModify"/> but targets more than one metric and the request may include timestamps. 
	/// </summary>
	public class BatchGameMetricsModify : Event
	{
		/// <summary>
		/// Passed to the base Event as the type string that receivers compare against.
		/// </summary>
		public const string EVENT_ID = "BatchGameMetricsModify";

		private List<MetricModificationData> m_data;

		/// <summary>
		/// Initializes a new instance of the <see cref="Brimenex.Events.BatchGameMetricsModify"/> class.
		/// Phony constructor so that serializers can handle the object.
		/// </summary>
		public BatchGameMetricsModify () :
      base(EVENT_ID)
		{
			// An empty list rather than null, so ModificationData is never null after the
			// parameterless constructor runs.
			m_data = new List<MetricModificationData>();
		}

    /// <summary>
		/// Initializes a new instance of the <see cref="Brimenex.Events.BatchGameMetricsModify"/> class.
		/// </summary> 
		public BatchGameMetricsModify (List<MetricModificationData> _data) :
      base(EVENT_ID)
		{
			// The caller's list is kept, not copied, and a null argument is stored as null.
			m_data = _data;
		}

		#region public properties

    /// <summary>
    /// Gets the metric modification data.
    /// </summary>
    /// <value>The requested operations.</value>
    /// <returns>The list of requested operations for this object.</returns>
    public List<MetricModificationData> ModificationData { get { return m_data; } }
    #endregion public properties
	}
}
