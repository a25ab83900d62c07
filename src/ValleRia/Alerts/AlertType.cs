namespace ValleRia.Alerts
{
	/// <summary>
	/// The button sets of alerts.
	/// </summary>
	public enum AlertType
	{
		OK,
		OKCancel,
		YesNoCancel
	}
}
