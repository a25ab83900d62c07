using TinyJSON;

namespace Brimenex.ThirdParty.TinyJSON
{
	/// <summary>
	/// Key lookups on TinyJSON objects, as the auth user parsers read them.
	/// </summary>
	public static class ProxyObjectExtensions
	{
		public static bool HasKey(this ProxyObject _json, string _key)
		{
			return _json != null && _json.ContainsKey(_key);
		}
	}
}
