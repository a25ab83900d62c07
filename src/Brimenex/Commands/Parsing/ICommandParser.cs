namespace Brimenex.Commands.Parsing
{
	/// <summary>
	/// Reads back a command from its serialized text.
	/// </summary>
	public interface ICommandParser
	{
		BasicCommand ParseCommand(string _serialized);
	}
}
