/*
 * Holds the media list of a downloadable resource under the downloadable trait and writes it out
 * as an object with a single "media" key.
 */
using System.Collections.Generic;
using ValleRia.Serialization;

namespace Brimenex.Content.Core
{
    /// <summary>
    /// The media files of a downloadable resource.
    /// </summary>
    public class DownloadableContext : AbstractResourceContextInfo
    {
        private List<ResourceMediaInfo> m_media;

        public DownloadableContext(List<ResourceMediaInfo> _media)
            : base(ContextConsts.kTraitDownloadable)
        {
            m_media = _media;
        }

        public List<ResourceMediaInfo> Media { get { return m_media; } }

        public override SerializationData GetSerializationData()
        {
            // Only each entry's Url goes into the data, kept in list order, so two media entries
            // become a "media" list of two strings.
            return new SerializationData(new Dictionary<string, object>
            {
                {"media", m_media.ConvertAll(media => media.Url)}
            });
        }
    }
}
