/*
 * Answers a request for user content (resources, game state, metrics) from the cache, whose
 * entries have the shape of the server's answers.
 */
using System;
using ValleRia.Cache;
using Brimenex.Commands;
using Brimenex.Servercomm;

namespace Brimenex.Offline
{
	/// <summary>
	/// Answers the command from the cached entry that is stored under the command's name alone, so
	/// its parameters do not pick different entries.
	/// </summary>
	public class CachedAnswerCommand : IExecutableCommand
	{
		private BasicCommand m_command;
		private CacheCoordinator m_cache;
		private ServerAnswerDispatcher m_answers;

		public CachedAnswerCommand(BasicCommand _command, CacheCoordinator _cache, ServerAnswerDispatcher _answers)
		{
			m_command = _command;
			m_cache = _cache;
			m_answers = _answers;
		}

		public void Execute()
		{
			CacheEntry entry = m_cache.Get(m_command.Name);
			// A missing, unusable or empty entry gives a NOT_SUPPORTED_OFFLINE failure, so the
			// caller gets no empty answer.
			if(entry == null || !entry.IsUsable || string.IsNullOrEmpty(entry.Value))
			{
				m_answers.DispatchFailure(m_command, new ServerResponseBasic(ServerResponseStatus.NOT_SUPPORTED_OFFLINE, "nothing cached for " + m_command.Name));
				return;
			}

			try
			{
				// An entry that is not a JSON object makes ReadAnswer throw a FormatException,
				// which the catch turns into a SERVER_ERROR failure.
				m_answers.Dispatch(m_command, m_answers.Parser.ReadAnswer(entry.Value), false);
			}
			catch(FormatException e)
			{
				m_answers.DispatchFailure(m_command, new ServerResponseBasic(ServerResponseStatus.SERVER_ERROR, "unreadable cache entry: " + e.Message));
			}
		}
	}
}
