namespace Brimenex.Core.Config
{
	/// <summary>
	/// Holds config objects by key. A key's object comes from a value or from a creator run (once)
	/// with the composed container and the caller's parameters. Composing two containers gives one
	/// with the keys of both, the second winning.
	/// </summary>
	public abstract class IComposableConfigContainer
	{
		/// <summary>
		/// The object for the key, built with empty parameters.
		/// </summary>
		public object this[string _key]
		{
			get { return this[_key, ConfigParameters.Empty]; }
		}

		/// <summary>
		/// The object for the key; throws KeyNotFoundException for an unknown key.
		/// </summary>
		public abstract object this[string _key, ConfigParameters _params] { get; }

		public abstract IComposableConfigContainer Compose(IComposableConfigContainer _container);
	}
}
