namespace Brimenex.Authentication
{
	/// <summary>
	/// Read-only view of an authentication method info: method name, UUID and serialized meta.
	/// </summary>
	public interface IReadonlyAuthMethodInfo
	{
		string Method { get; }
		string UUID { get; }
		string Meta { get; }
	}
}
