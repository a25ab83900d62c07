using ValleRia.Serialization;

namespace Brimenex.Authentication
{
	/// <summary>
	/// An authentication provider that can be serialized.
	/// </summary>
	public interface ISerializableAuthenticationProvider : IAuthenticationProvider, ISerializable
	{
	}
}
