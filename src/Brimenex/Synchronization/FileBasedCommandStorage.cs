using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Brimenex.Commands;
using Brimenex.Commands.Parsing;
using Brimenex.Core;

using ValleRia.Collections;
using Brimenex.GameMetrics;
using ValleRia.Logging;
using ValleRia.IO;
using ValleRia.Serialization;
using ValleRia.StlAbstraction;

using File = ValleRia.StlAbstraction.File;
using Directory = ValleRia.StlAbstraction.Directory;

namespace Brimenex.Synchronization
{
	public class FileBasedCommandStorage : ICommandStorage
	{
		static int s_filenameInt = 0;
		
		private IPathProvider 		m_pathProvider;
		private ISerializer 		m_serializer;
		private ICommandParser 		m_parser;

		private Queue<string> 		m_commands;
		private BasicCommand 		m_lastHead;
		
		/* Ctor
		 * */
		public FileBasedCommandStorage(IPathProvider _pathProvider, ISerializer _serializer, ICommandParser _parser)
		{
			m_pathProvider = _pathProvider;
			m_serializer = _serializer;
			m_parser = _parser;
			
			LoadCommands();
		}
		
		/** Returns the number of commands that exist on disk
		 * (commands whose execution have been postponed until we come back online). */
		public int Count
		{
			get { return m_commands.Count; }
		}
		
		/** @copydoc ICommandStorage.Enqueue() */
		public void Enqueue(BasicCommand _cmd)
		{
			if (Count == 0)
				m_lastHead = _cmd;

			// Filename will be based on timestamp (ticks). A static variable should be used to further increase filename randomness
			string filename = (DateTime.Now.Ticks + s_filenameInt).ToString();
			System.Threading.Interlocked.Increment(ref s_filenameInt);

			// Write serialized command to disk
			string txt = m_serializer.Serialize(_cmd);
			CheckCreateDirectories();
			File.WriteAllText( Path.Combine(m_pathProvider.Path, filename), txt);

			// Add filename to queue
			m_commands.Enqueue(filename);
		}
		
		/** @copydoc ICommandStorage.Peek() */
		public BasicCommand Peek()
		{
			if (m_lastHead == null)
			{
				// Use first filename in queue and parse command from it
				CheckCreateDirectories();
				string commandTxt = File.ReadAllText(Path.Combine(m_pathProvider.Path, m_commands.Peek()));
				m_lastHead = m_parser.ParseCommand(commandTxt);
			}
			
			return m_lastHead;
		}
		
		/** @copydoc ICommandStorage.Dequeue() */
		public BasicCommand Dequeue()
		{
			BasicCommand result = Peek();
			m_lastHead = null;

			// Delete file
			CheckCreateDirectories();
			File.Delete(Path.Combine(m_pathProvider.Path, m_commands.Dequeue()));
			return result;
		}

		
		/** @copydoc ICommandStorage.Reload() */
		public void Reload()
		{
			LoadCommands();
		}
		
		/** Load all commands from the directory specified by the path provider, using only _valid filenames */
		private void LoadCommands()
		{
			CheckCreateDirectories();

			// Create queue based on current time per filename
			m_commands = new Queue<string>(FileBasedStorageUtils.FilterFileNames(Directory.GetFiles(m_pathProvider.Path).Select(x => Path.GetFileName(x))).Where(x => { long ticks; return long.TryParse(x, out ticks); }).OrderBy(x => long.Parse(x)));
		}

		private void CheckCreateDirectories()
		{
			string path = m_pathProvider.Path;
			if (Directory.Exists(path) == false)
				Directory.CreateDirectory(path);
		}
	}

	/* Static utility methods for FileBasedCommandStorage*/
	public static class FileBasedStorageUtils
	{
		public static IEnumerable<string> FilterFileNames(IEnumerable<string> _filenames)
		{
			// Filter odd filenames
			return _filenames.Where(x => Regex.Matches(x.Substring(0,1), "[a-z0-9]").Count > 0);
		}
	}
}
