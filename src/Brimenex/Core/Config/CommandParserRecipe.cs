/*
 * Registers one command parser under command_parser; the creator returns that same instance on
 * every resolution. The default parser uses a SimpleParametersParserFactory.
 */
using Brimenex.Commands.Parsing;
using Brimenex.Commands.Parsing.Json;
using ValleRia.Serialization;
using ValleRia.Serialization.Json;

namespace Brimenex.Core.Config
{
    public class CommandParserRecipe : AbstractConfigRecipe
    {
        public const string CommandParserKey = "command_parser";

        public CommandParserRecipe() : this(new CommandParser(new SimpleParametersParserFactory()))
        {
        }

        public CommandParserRecipe(ICommandParser _commandParser)
        {
            m_container[CommandParserKey] = new ComposableConfigContainer.Creator((container, parameters) =>
            {
                return _commandParser;
            });
        }
    }
}
