/*
 * Loads var sources into a store by turning each source into the form the parser asks for and then
 * calling the parser method that matches its interface. AbstractContentLoader does the conversion
 * from the parser's SourceType: a string may be a path or raw content, and a stream may be given
 * or opened from a path. StandardContentLoader walks the sources in order into one store and
 * disposes only streams it opened itself.
 */
using System;
using System.IO;
using ValleRia.Logging;

namespace ValleRia.Vars {
    public abstract class AbstractContentLoader {
        protected AbstractContentLoader() {
        }

        protected object PrepareForParser(IParser _parser, object _source) {
            switch (_parser.SourceType) {
            // A string naming an existing file is replaced by the file's text; any other string is
            // taken as the content itself, and a non-string source gives null.
            case ParsingSourceType.ContentString:
                var path = _source as string;
                if (File.Exists(path))
                    return GetFileContent(path);

                return _source as string;
            case ParsingSourceType.ContentStream:
                if (_source is Stream)
                    return _source as Stream;

                // The stream is opened read-only and is disposed by LoadSource after parsing.
                return GetFileStream(_source as string);
            case ParsingSourceType.FilePath:
                return (string)_source;
            case ParsingSourceType.Custom:
                return _source;
            default:
                throw new ArgumentOutOfRangeException();
            }
        }

        protected string GetFileContent(string _path) {
            return File.ReadAllText(_path);
        }

        protected Stream GetFileStream(string _path) {
            return new FileStream(_path, FileMode.Open, FileAccess.Read);
        }
    }

    public class StandardContentLoader : AbstractContentLoader {
        private IParser m_parser;

        public StandardContentLoader(IParser _parser) {
            m_parser = _parser;
        }

        public void SetParserFactory(IParser _parser) {
            m_parser = _parser;
        }

        public virtual void Load(params object[] _sources) {
            // Without an explicit store, sources go into the store exposed by Vars.Container.
            Load((IMutableVars)Vars.Container, _sources);
        }

        public virtual void Load(IMutableVars _vars, params object[] _sources) {
            foreach (var src in _sources) {
                LoadSource(_vars, src);
            }
        }

        public virtual void LoadSource(IMutableVars _vars, object _source) {
            var prepared = PrepareForParser(m_parser, _source);
            // The first matching interface wins, so the parser's SourceType must agree with it; a
            // mismatched form reaches the parser as null.
            if (m_parser is IStringParser) {
                ParseFromString((IStringParser)m_parser, prepared as string, _vars);
            } else if (m_parser is IStreamParser) {
                try {
                    ParseFromStream((IStreamParser)m_parser, prepared as Stream, _vars);
                } finally {
                    // Streams passed in by the caller stay open; only a stream opened by
                    // GetFileStream is disposed, even when parsing throws.
                    if (prepared is Stream && !ReferenceEquals(prepared, _source))
                        ((Stream)prepared).Dispose();
                }
            } else if (m_parser is IFileParser) {
                ParseFromFile((IFileParser)m_parser, prepared as string, _vars);
            } else if (m_parser is ICustomParser) {
                ParseCustom((ICustomParser)m_parser, prepared, _vars);
            }
        }

        protected void ParseFromString(IStringParser _parser, string _content, IMutableVars _vars) {
            _parser.ParseIntoVars(_content, _vars);
        }

        protected void ParseFromStream(IStreamParser _parser, Stream _stream, IMutableVars _vars) {
            _parser.ParseIntoVars(_stream, _vars);
        }

        protected void ParseFromFile(IFileParser _parser, string _filepath, IMutableVars _vars) {
            _parser.ParseIntoVars(_filepath, _vars);
        }

        /// <summary>
        /// The default throws, so ICustomParser parsers need a subclass overriding this method.
        /// </summary>
        protected virtual void ParseCustom(ICustomParser _parser, object _source, IMutableVars _vars) {
            throw new NotImplementedException("Custom parsing is not implemented. You should create a subclass of "
                + "StandardContentLoader or AbstractContentLoader and override ParseCustom().");
        }
    }
}
