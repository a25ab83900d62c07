namespace ValleRia.Ads
{
	/// <summary>
	/// A manager registered under an ID (e.g. an ad network manager under its network ID).
	/// </summary>
	public interface IMgr
	{
		string GetManagerID();
	}
}
