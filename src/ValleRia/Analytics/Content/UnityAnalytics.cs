/*
 * Sends analytics through Unity Analytics. Every event overload funnels into the object overload,
 * which forwards only a Dictionary<string, object> to Analytics.CustomEvent. User IDs go to
 * Analytics.SetUserId when they change, errors become custom events under the base class's
 * ErrorKey, and purchases go straight to Analytics.Transaction.
 */
using System;
using System.Collections.Generic;
using ValleRia.Logging;
using UnityEngine.Analytics;

namespace ValleRia.Analytics.Content
{
	/// <summary>
	/// <see cref="IAnalyticsMgr">Manager</see> for <see href="https://unity3d.com/es/services/analytics">Unity Analytics service</see>.
	/// Wraps the Unity's <see href="https://docs.unity3d.com/ScriptReference/Analytics.Analytics.html">Analytics class</see>.
	/// </summary>
	public class UnityAnalytics : AbstractAnalyticsMgr
	{
		/// <summary>
		/// This <see cref="IAnalyticsMgr"/>'s ID.
		/// </summary>
		public const string MANAGER_ID = "unity_analytics";

		private string m_userID;

		/// <summary>
		/// Initializes a new instance of the <see cref="UnityAnalytics"/> class.
		/// </summary>
		public UnityAnalytics() : base(MANAGER_ID)
		{
			
		}

		/// <inheritdoc />
		public override string AppVersion
		{
			// The app version is discarded, and nothing is sent to Unity Analytics.
			set
			{
			}
		}

		/// <inheritdoc />
		public override string UserID
		{
			set
			{
				// Null and repeated values are skipped, so SetUserId runs only when the ID
				// changes. Setting "a", "a", "b" makes two calls.
				if (value != null && value != m_userID)
				{
					m_userID = value;
					UnityEngine.Analytics.Analytics.SetUserId(value);	
				}
			}
		}

		// Additional log methods

		/// <inheritdoc />
		protected override void LogAnalyticsEvent(string _eventID)
		{
			 this.LogAnalyticsEvent(_eventID, new Dictionary<string, object>());
		}

		/// <inheritdoc />
		protected override void LogAnalyticsEvent(string _eventID, object _params)
		{
            // The cast needs exactly Dictionary<string, object>. A Dictionary<string, string>
            // yields null here because generic types are not covariant, so it is warned about and
            // dropped.
            Dictionary<string, object> _kvParams = _params as Dictionary<string, object>;
			if (_kvParams != null)
			{
				UnityEngine.Analytics.Analytics.CustomEvent(_eventID, _kvParams);
			}
			else
			{
				Logger.Warning("Invalid type of event parameters for UnityAnalytics event: " + _eventID + " --> " + _params, null);
			}
		}

		/// <inheritdoc />
		protected override void LogAnalyticsEvent(string _eventID, string _key, string _value)
		{
			this.LogAnalyticsEvent(_eventID, new Dictionary<string, object>{{_key, _value}});
		}

		protected override void LogAnalyticsError(string _msg, Exception _exception)
		{
			// A null exception logs nothing, even when a message is given.
			if (_exception != null)
			{
				var _errorParams = new Dictionary<string, object>{
					{"message", _msg + "\n" + _exception.ToString()}, 
					{"exception", _exception.GetType().ToString()}
				};
				// Both values are strings inside a Dictionary<string, object>, so the type check
				// in the object overload passes.
				LogAnalyticsEvent(ErrorKey, _errorParams);
			}
		}

		/// <summary>
		/// Logs the purchase.
		/// Wraps <see href="https://docs.unity3d.com/ScriptReference/Analytics.Analytics.Transaction.html"/>.
		/// </summary>
		/// <param name="_productID">Product ID.</param>
		/// <param name="_price">Price.</param>
		/// <param name="_currency">Currency code i.e. "USD".</param>
		/// <param name="_receipt">Receipt.</param>
		/// <param name="_signature">Signature.</param>
		public void LogPurchase(string _productID, decimal _price, string _currency, string _receipt, string _signature)
		{
			UnityEngine.Analytics.Analytics.Transaction(_productID, _price, _currency, _receipt, _signature);
		}
	}
}
