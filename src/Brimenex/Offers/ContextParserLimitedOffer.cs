namespace Brimenex.Offers
{
	/// <summary>
	/// "limited-offer": an offer the server activates for a limited time; same data as "offer".
	/// </summary>
	public class ContextParserLimitedOffer : ContextParserOffer
	{
		public ContextParserLimitedOffer() : base("limited-offer")
		{
		}
	}
}
