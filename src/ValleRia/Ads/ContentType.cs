namespace ValleRia.Ads
{
	/// <summary>
	/// What a rewarded placement offers the user: a video ad or a survey.
	/// </summary>
	public enum ContentType
	{
		Ad,
		Survey
	}
}
