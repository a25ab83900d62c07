using System;

namespace ValleRia.StlAbstraction.Net
{
	/// <summary>
	/// Creates the platform's web requests: HttpClientWebRequest, over System.Net.Http.
	/// </summary>
	public static class WebRequestFactoryMethod
	{
		public static IWebRequest Create(Uri _uri)
		{
			return new HttpClientWebRequest(_uri);
		}

		public static IWebRequest Create(string _url)
		{
			return Create(new Uri(_url));
		}
	}
}
