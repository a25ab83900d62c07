/*
 * A new resource starts empty, with its three dates at the UNIX epoch, and is filled through
 * AddTrait, AddContext, AddMetaDataInfo and the date setters. Traits are unique by name, and
 * metadata is unique by key with the last value kept. A context is looked up by trait name through
 * the ResourceContext, and the generic lookup narrows it to the wanted type. On serialization the
 * dates go back out as UNIX timestamps through DateUtils.
 */
using System;
using System.Collections.Generic;

using ValleRia.Serialization;
using ValleRia.Utils.Date;

using Brimenex.Content.Core;


namespace Brimenex.Resources
{
	/// <summary>
	/// A catalogue entry: name, version, dates, traits, the context of each trait (what it costs,
	/// what it is worth, its in-app product ...) and free metadata. ResourceMgr keeps them, the
	/// parser in Brimenex.Content.Core.Parser builds them, and FriendlyGameResource wraps one for
	/// the game. It serializes back to the shape the parser reads.
	/// </summary>
	public class GameResource : IResource, ISerializable
	{
		string m_name;
		int m_version;
		DateTime m_dateCreated;
		DateTime m_dateModified;
		DateTime m_dateAvailable;
		List<ResourceTrait> m_traits;
		ResourceContext m_context;
		Dictionary<string, object> m_metadata;


		public GameResource(string _name, int _version)
		{
			m_name = _name;
			m_version = _version;
			// The epoch is also what DateFromTimestamp gives for a null timestamp, so a missing
			// date and an unset one look the same.
			m_dateCreated = DateUtils.getUNIXEpoch();
			m_dateModified = DateUtils.getUNIXEpoch();
			m_dateAvailable = DateUtils.getUNIXEpoch();
			m_traits = new List<ResourceTrait>();
			m_context = new ResourceContext();
			m_metadata = new Dictionary<string, object>();
		}

		public virtual string Name { get { return m_name; } }
		public virtual int Version { get { return m_version; } }

		public virtual DateTime DateModified
		{
			get { return m_dateModified; }
			set { m_dateModified = value; }
		}

		public virtual DateTime DateCreated
		{
			get { return m_dateCreated; }
			set { m_dateCreated = value; }
		}

		public virtual DateTime DateAvailable
		{
			get { return m_dateAvailable; }
			set { m_dateAvailable = value; }
		}

		public virtual void AddTrait(ResourceTrait _trait)
		{
			// A trait whose name is already present is ignored, so a later trait with the same
			// name leaves the first one in place.
			if(!HasTrait(_trait))
			{
				m_traits.Add(_trait);
			}
		}

		public virtual void AddContext(AbstractResourceContextInfo _contextInfo)
		{
			m_context.Add(_contextInfo);
		}

		public virtual void AddMetaDataInfo(string _id, object _metaInfo)
		{
			m_metadata[_id] = _metaInfo;
		}

		public virtual ResourceContext GetContextFull()
		{
			return m_context;
		}

		public virtual AbstractResourceContextInfo GetContext(string _trait)
		{
			return m_context.Get(_trait);
		}

		public virtual T GetContext<T>(string _trait) where T : AbstractResourceContextInfo
		{
			// The as cast gives null both when the trait has no context and when its context has
			// another type, and CollectRule treats either case as not applicable.
			return GetContext(_trait) as T;
		}

		public virtual bool HasContext(string _trait)
		{
			return m_context.Get(_trait) != null;
		}

		public virtual List<ResourceTrait> AllTraits
		{
			get { return m_traits; }
		}

		public virtual bool HasTrait(string _name)
		{
			return m_traits.Exists(trait => trait.Name == _name);
		}

		public virtual bool HasTrait(ResourceTrait _trait)
		{
			return _trait != null && HasTrait(_trait.Name);
		}

		public virtual bool HasSameNameAs(IResource _resource)
		{
			return _resource != null && _resource.Name == Name;
		}

		public virtual object GetMeta(string _metaID)
		{
			object meta;
			// A missing id and a stored null both return null; HasMeta tells them apart.
			return m_metadata.TryGetValue(_metaID, out meta) ? meta : null;
		}

		public virtual bool HasMeta(string _metaID)
		{
			return m_metadata.ContainsKey(_metaID);
		}

		public static DateTime DateFromTimestamp(object _seconds)
		{
			return _seconds == null ? DateUtils.getUNIXEpoch() : DateUtils.getUNIXEpoch().AddSeconds(Convert.ToDouble(_seconds));
		}

		public SerializationData GetSerializationData()
		{
			// Traits are written as their names only, and the context and metadata objects are
			// handed to the serializer as they are.
			return new SerializationData(new Dictionary<string, object>
			{
				{"name", Name},
				{"version", Version},
				{"created", DateUtils.GetUNIXTimestamp(DateCreated)},
				{"modified", DateUtils.GetUNIXTimestamp(DateModified)},
				{"available", DateUtils.GetUNIXTimestamp(DateAvailable)},
				{"traits", AllTraits.ConvertAll(trait => trait.Name)},
				{"context", GetContextFull()},
				{"metadata", m_metadata}
			});
		}

		public override string ToString()
		{
			return string.Format("[GameResource: Name={0}, Version={1}, Traits={2}]", Name, Version, string.Join(",", AllTraits.ConvertAll(trait => trait.Name).ToArray()));
		}
	}
}
