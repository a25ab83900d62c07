namespace Brimenex.Authentication
{
	/// <summary>
	/// Stores the serialized user data of an authentication method in its info's meta.
	/// </summary>
	public interface IAuthMetaUpdater
	{
		void UpdateMeta(AuthMethodInfo _info, string _serializedData);
	}
}
