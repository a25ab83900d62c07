/*
 * Reads one resource entry in several passes: the name and version, the three timestamps, the
 * trait list, then each context through the trait parsers, and finally the metadata. A missing
 * list or object skips its pass, and any context that cannot be parsed is dropped.
 */
using System;
using System.Collections.Generic;
using Brimenex.Resources;
using Brimenex.Servercomm.Json;

namespace Brimenex.Content.Core.Parser
{
    /// <summary>
    /// Builds a GameResource from one entry of a "resources" list (server answer or cache):
    /// name, version, created/modified/available (UNIX seconds), traits, context and metadata.
    /// </summary>
    public static class GameResourceParser
    {
        public static GameResource Parse(IDictionary<string, object> _data, ContextParserMgr _contextParsers)
        {
            object version = ContextParserUtils.Get(_data, "version");
            // A missing version gives 0. A present one, usually a JSON long, goes through
            // Convert.ToInt32. A name that is not a string leaves the name null.
            GameResource resource = new GameResource(ContextParserUtils.Get(_data, "name") as string, version != null ? Convert.ToInt32(version) : 0);
            resource.DateCreated = GameResource.DateFromTimestamp(ContextParserUtils.Get(_data, "created"));
            resource.DateModified = GameResource.DateFromTimestamp(ContextParserUtils.Get(_data, "modified"));
            resource.DateAvailable = GameResource.DateFromTimestamp(ContextParserUtils.Get(_data, "available"));

            IList<object> traits = JsonDataReader.GetList(_data, "traits");
            if (traits != null)
            {
                foreach (object trait in traits)
                {
                    // A list element that is not a string gives a trait whose name is null.
                    resource.AddTrait(new ResourceTrait(trait as string));
                }
            }

            IDictionary<string, object> contexts = JsonDataReader.GetObject(_data, "context");
            if (contexts != null)
            {
                foreach (KeyValuePair<string, object> entry in contexts)
                {
                    // A context value that is not an object reaches the manager as null, and the
                    // manager swaps in an empty dictionary. A trait with no parser returns null
                    // and is skipped just below.
                    AbstractResourceContextInfo info = _contextParsers.Parse(entry.Key, entry.Value as IDictionary<string, object>);
                    if (info != null)
                    {
                        resource.AddContext(info);
                    }
                }
            }

            IDictionary<string, object> metadata = JsonDataReader.GetObject(_data, "metadata");
            if (metadata != null)
            {
                foreach (KeyValuePair<string, object> entry in metadata)
                {
                    // Metadata values are kept as parsed, without any conversion.
                    resource.AddMetaDataInfo(entry.Key, entry.Value);
                }
            }
            return resource;
        }
    }
}
