using Brimenex.Servercomm;


namespace Brimenex.Transactions
{
	/// <summary>
	/// The outcome of a rule: whether it succeeded, the status the server (or the local rule)
	/// answered with, a message for logs and an extra directive for the client.
	/// </summary>
	public class RuleExecutionResult
	{
		public enum AdditionalDirective
		{
			DIR_NONE
		}

		public readonly bool success;
		public readonly ServerResponseStatus status;
		public readonly string message;
		public readonly AdditionalDirective directives;

		public RuleExecutionResult(bool _success, ServerResponseStatus _status, string _message, AdditionalDirective _directives)
		{
			success = _success;
			status = _status;
			message = _message;
			directives = _directives;
		}

		public override string ToString()
		{
			return string.Format("[RuleExecutionResult: Success={0}, Status={1}, Message={2}]", success, status, message);
		}
	}
}
