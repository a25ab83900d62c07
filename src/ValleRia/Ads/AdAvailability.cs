/*
 * Immutable answer to whether an ad can be shown, with an optional reason string.
 * AdPlacement.CanShowAd returns it.
 */
using System;
namespace ValleRia.Ads
{
	/// <summary>
	/// Operation result of an <see cref="IAdManager.IsAdAvailable(string, LambdaExt.Action)"/> call.
	/// </summary>
	public class AdAvailability
	{
		private bool m_available;
		/// <summary>
		/// Defaults to an empty string when no reason is passed. An explicit null is stored as
		/// given.
		/// </summary>
		private string m_reason;

		/// <summary>
		/// Initializes a new instance of the <see cref="AdAvailability"/> class.
		/// </summary>
		/// <param name="_available">If set to <c>true</c> _available.</param>
		/// <param name="_reason">An eventual reason for the availability.</param>
		public AdAvailability(bool _available, string _reason = "")
		{
			// Both fields are set only here, so an instance never changes after construction.
			m_available = _available;
			m_reason = _reason;
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="AdAvailability"/> is available.
		/// </summary>
		/// <value><c>true</c> if available; otherwise, <c>false</c>.</value>
		public bool Available { get { return m_available; } }

		/// <summary>
		/// Gets the reason for availability.
		/// </summary>
		/// <value>The reason.</value>
		public string Reason { get { return m_reason; } }
	}
}
