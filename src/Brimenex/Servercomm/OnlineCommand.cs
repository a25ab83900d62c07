/*
 * One command sent to the backend (see OnlineCommandFactory for the format); its answer, or the
 * failure to get one, is reported through the ServerAnswerDispatcher.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Brimenex.Commands;
using Brimenex.Logging;

namespace Brimenex.Servercomm
{
	public class OnlineCommand : IExecutableCommand
	{
		private BasicCommand m_command;
		private IHttpRequestFactory m_requestFactory;
		private ServerAnswerDispatcher m_answers;
		/// <summary>
		/// Serialized once when the command is created, so every call to Execute posts the same
		/// body.
		/// </summary>
		private string m_body;

		public OnlineCommand(BasicCommand _command, IHttpRequestFactory _requestFactory, ServerAnswerDispatcher _answers, string _body)
		{
			m_command = _command;
			m_requestFactory = _requestFactory;
			m_answers = _answers;
			m_body = _body;
		}

		public void Execute()
		{
			string text;
			try
			{
				// Only a WebException is caught here; any other exception from Post reaches the
				// caller of Execute.
				text = m_requestFactory.Post(m_command.Name, m_body);
			}
			catch(WebException e)
			{
				Brimenex.Core.Luminus.Logger.Warning("No answer to " + m_command + ": " + e.Status + " " + e.Message, new Dictionary<string, object> { { OnlineCommandContextFormatter.CommandKey, m_command } });
				// Timeouts and connect failures stay NO_CONNECTION; NameResolutionFailure becomes
				// NOT_RESOLVED and ProtocolError becomes SERVER_ERROR.
				ServerResponseStatus status = ServerResponseStatus.NO_CONNECTION;
				if(e.Status == WebExceptionStatus.NameResolutionFailure)
				{
					status = ServerResponseStatus.NOT_RESOLVED;
				}
				else if(e.Status == WebExceptionStatus.ProtocolError)
				{
					status = ServerResponseStatus.SERVER_ERROR;
				}
				m_answers.DispatchFailure(m_command, new ServerResponseBasic(status, e.Message));
				// Returning here keeps the answer step from running without any text.
				return;
			}

			try
			{
				// An answer whose status is not OK still goes through Dispatch, which reports the
				// failure itself; a FormatException from reading or dispatching it becomes
				// SERVER_ERROR.
				m_answers.Dispatch(m_command, m_answers.Parser.ReadAnswer(text), true);
			}
			catch(FormatException e)
			{
				m_answers.DispatchFailure(m_command, new ServerResponseBasic(ServerResponseStatus.SERVER_ERROR, e.Message));
			}
		}

		public override string ToString()
		{
			return string.Format("[OnlineCommand: {0}]", m_command);
		}
	}
}
