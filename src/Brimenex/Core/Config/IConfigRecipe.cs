namespace Brimenex.Core.Config
{
	/// <summary>
	/// A building block of a ComposableConfig: a container with the keys it supplies.
	/// </summary>
	public interface IConfigRecipe
	{
		IComposableConfigContainer ConfigContainer { get; }
	}
}
