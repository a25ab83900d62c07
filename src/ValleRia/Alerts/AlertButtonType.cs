namespace ValleRia.Alerts
{
	/// <summary>
	/// The button that closed an alert.
	/// </summary>
	public enum AlertButtonType
	{
		Unknown,
		OK,
		Cancel,
		Yes,
		No
	}
}
