namespace ValleRia.Network.Connectivity {
	/// <summary>
	/// Turns plain HTTP URLs into HTTPS ones.
	/// </summary>
	public static class SecureURLHelper {
		private const string kHttp = "http://";

		public static string CheckMakeSecure(string _url)
		{
			if(_url.StartsWith(kHttp))
			{
				return "https://" + _url.Substring(kHttp.Length);
			}
			return _url;
		}
	}
}
