/*
 * Builds the default ad stack: an AdPublisher with a no-retry policy, wrapped in Ads together with
 * the standard filter and setup.
 */
using ValleRia.Ads;

public static class MacroBasedAdPublisherFactory {

	public static IAdPublisher GetAdPublisher () {
		var retryPolicy = new NoRetryPolicy();
		var globalFilter = new StandardGlobalAdFilter();
		var setup = new StandardAdSetup();
		var publisher = new AdPublisher() {
			RetryPolicy = retryPolicy
		};
			
		return new Ads(publisher, globalFilter, setup);
	}

}
