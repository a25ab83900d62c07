/*
 * Log context formatter for the backend client: renders a "command" entry (the BasicCommand a log
 * line is about, e.g. one that got no answer) with its name and parameters.
 */
using System.Collections.Generic;
using ValleRia.Logging;
using Brimenex.Commands;

namespace Brimenex.Logging
{
	public class OnlineCommandContextFormatter : IContextFormatter
	{
		public const string CommandKey = "command";

		public string Format(IDictionary<string, object> _context)
		{
			object value;
			if(_context == null || !_context.TryGetValue(CommandKey, out value) || !(value is BasicCommand))
			{
				return string.Empty;
			}
			BasicCommand command = value as BasicCommand;
			List<string> parameters = new List<string>();
			foreach(KeyValuePair<string, object> pair in command.GetParamsData())
			{
				parameters.Add(pair.Key + "=" + pair.Value);
			}
			return "command=" + command.Name + "(" + string.Join(", ", parameters.ToArray()) + ")";
		}
	}
}
