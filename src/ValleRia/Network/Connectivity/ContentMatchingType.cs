namespace ValleRia.Network.Connectivity {
	/// <summary>
	/// How a response body is compared with the expected text.
	/// </summary>
	public enum ContentMatchingType {
		Equals,

		Contains
	}
}
