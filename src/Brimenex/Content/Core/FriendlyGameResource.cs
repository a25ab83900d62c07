/*
 * Wraps a GameResource and forwards the trait, context, metadata, name, version and date members
 * to it. When the wrapped resource is null, each forwarder returns false, null, an empty value or
 * a default instead of throwing. On top of these forwarders it adds typed views that read the
 * Buyable, Valuable, IAP, ExpiringAccess and Downloadable contexts and the title, description and
 * visible metadata. Derived checks such as Free and RequiresRealMoney are built only from those
 * views, so they see whatever the wrapped resource holds at the time of each call.
 */
using System;
using System.Collections.Generic;
using Brimenex.Content.Core;
using Brimenex.Core;
using Brimenex.Resources;
using Brimenex.State;
using ValleRia.Localization;

namespace Brimenex.Content.Core
{
    public class FriendlyGameResource : GameResource
    {
        /// <summary>
        /// Null when the wrapper was built around a null resource; every override below tests it
        /// before delegating.
        /// </summary>
        private GameResource m_resource = null;

        /// <summary>
        /// The base is given the wrapped name and version, or an empty name and 0 for null. Name
        /// and Version are overridden further down to read the wrapped resource directly, and that
        /// Version override reports -1 rather than 0 when nothing is wrapped.
        /// </summary>
        public FriendlyGameResource(GameResource _resource) : base(_resource != null ? _resource.Name : string.Empty, _resource != null ? _resource.Version : 0)
        {
            this.m_resource = _resource;
        }

        /// <summary>
        /// Returns null rather than a wrapper around nothing, so a caller can test the result to
        /// see whether the resource exists.
        /// </summary>
        public static FriendlyGameResource GetFriendlyOrNull(GameResource _resource)
        {
            if (_resource == null)
            {
                return null;
            }

            return new FriendlyGameResource(_resource);
        }
        
        /// <summary>
        /// Resolves the ID through Luminus.Instance.GetResource; if that lookup returns null, this
        /// returns null too.
        /// </summary>
        public static FriendlyGameResource GetFriendlyOrNull(string _resourceID)
        {
            return GetFriendlyOrNull(Luminus.Instance.GetResource(_resourceID));
        }
        
        /// <summary>
        /// Additions change the wrapped resource itself; with nothing wrapped they are silently
        /// dropped.
        /// </summary>
        public override void AddTrait(ResourceTrait _trait)
        {
            if (m_resource != null)
            {
                m_resource.AddTrait(_trait);
            }
        }

        public override void AddContext(AbstractResourceContextInfo _contextInfo)
        {
            if (m_resource != null)
            {
                m_resource.AddContext(_contextInfo);
            }
        }

        public override void AddMetaDataInfo(string _id, object _metaInfo)
        {
            if (m_resource != null)
            {
                m_resource.AddMetaDataInfo(_id, _metaInfo);
            }
        }

        /// <summary>
        /// Traits are tested in the fixed order Buyable, Valuable, IAP, and the first one present
        /// decides. For example, a resource with both Buyable and Valuable traits reports the
        /// Buyable worth. If the matching trait is present but its context is missing or of another
        /// type, the result is an empty collection rather than a fall-through to the next trait.
        /// </summary>
        public ResourceCollection VirtualWorth
        {
            get
            {
                if (this.HasTrait(ContextConsts.kTraitBuyable)
                   )
                {
                    BuyableContext buyable = this.GetContext(ContextConsts.kTraitBuyable) as BuyableContext;
                    return buyable != null ? buyable.Worth : new ResourceCollection();
                }
                else if (this.HasTrait(ContextConsts.kTraitValuable)
                        )
                {
                    ValuableContext valuable = this.GetContext(ContextConsts.kTraitValuable) as ValuableContext;
                    return valuable != null ? valuable.Worth : new ResourceCollection();
                }
                else if( this.HasTrait(ContextConsts.kTraitIAP))
                {
                    IAPContext iap = this.GetContext(ContextConsts.kTraitIAP) as IAPContext;
                    return iap != null ? iap.Worth : new ResourceCollection();
                }
                else
                {
                    return new ResourceCollection();
                }
            }
        }
        
        /// <summary>
        /// Unlike VirtualWorth, this skips the trait check and reads only the Buyable context, so a
        /// Valuable or IAP resource yields an empty collection.
        /// </summary>
        public ResourceCollection VirtualCost
        {
            get
            {
                BuyableContext buyable = this.GetContext(ContextConsts.kTraitBuyable) as BuyableContext;
                return buyable != null ? buyable.Cost : new ResourceCollection();
            }
        }

        /// <summary>
        /// Uses the same trait order and empty-collection fallbacks as VirtualWorth, but returns
        /// Requirements instead of Worth.
        /// </summary>
        public ResourceCollection VirtualRequirements
        {
            get
            {
                if (this.HasTrait(ContextConsts.kTraitBuyable)
                )
                {
                    BuyableContext buyable = this.GetContext(ContextConsts.kTraitBuyable) as BuyableContext;
                    return buyable != null ? buyable.Requirements : new ResourceCollection();
                }
                else if (HasTrait(ContextConsts.kTraitValuable))
                {
                    ValuableContext valuable = this.GetContext(ContextConsts.kTraitValuable) as ValuableContext;
                    return valuable != null ? valuable.Requirements : new ResourceCollection();
                }
                else if( this.HasTrait(ContextConsts.kTraitIAP))
                {
                    IAPContext iap = this.GetContext(ContextConsts.kTraitIAP) as IAPContext;
                    return iap != null ? iap.Requirements : new ResourceCollection();
                }
                else
                {
                    return new ResourceCollection();
                }
            }
        }

        public string IAPID
        {
            // Null when there is no IAP context or the context is not an IAPContext;
            // RequiresRealMoney depends on that null.
            get { return (this.GetContext(ContextConsts.kTraitIAP) as IAPContext)?.IapID; }
        }

        public bool IsIAP()
        {
            return HasTrait(ContextConsts.kTraitIAP);
        }

        public bool IsBuyable()
        {
            return HasTrait(ContextConsts.kTraitBuyable);
        }
        
        public bool IsValuable()
        {
            return HasTrait(ContextConsts.kTraitValuable);
        }

        public bool IsConsumable()
        {
            return HasTrait(ContextConsts.kTraitConsumable);
        }

        public bool IsNonConsumable()
        {
            return HasTrait(ContextConsts.kTraitNonConsumable);
        }

        public ILocalizedString Title
        {
            get { return GetMeta("title") as ILocalizedString; }
        }

        public ILocalizedString Description
        {
            get { return GetMeta("description") as ILocalizedString; }
        }

        /// <summary>
        /// Missing visible metadata counts as visible. A stored value that is not a boolean makes
        /// the cast throw InvalidCastException.
        /// </summary>
        public bool Visible
        {
            get
            {
                var visible = GetMeta("visible");
                if (visible == null)
                {
                    return true;
                }
                return (bool) visible;
            }
        }

        public ExpiringAccess.ExpiringAccessInfoCollection ExpiringAccessContent
        {
            get
            {
                ExpiringAccessContext expiring = this.GetContext(ContextConsts.kTraitExpiringAccess) as ExpiringAccessContext;
                // Gives an empty collection instead of null when the expiring-access context is
                // absent.
                return expiring != null ? expiring.AllInfo : new ExpiringAccess.ExpiringAccessInfoCollection();
            }
        }
        
        public bool RequiresRealMoney()
        {
            return IAPID != null;
        }

        public bool RequiresVirtualCurrency()
        {
            // Each read of VirtualCost performs a new context lookup, so this line does up to two
            // lookups.
            return VirtualCost != null && ! VirtualCost.IsEmpty();
        }

        /// <summary>
        /// Depends only on the Valuable trait and not on Free: a Valuable resource that also has a
        /// non-empty Buyable cost is collectable for free yet is not Free.
        /// </summary>
        public bool CanBeCollectedForFree()
        {
            return HasTrait(ContextConsts.kTraitValuable);
        }

        /// <summary>
        /// Free means there is no IAP ID and the Buyable cost is empty or absent. For example, a
        /// Buyable resource whose cost collection is empty counts as free.
        /// </summary>
        public bool Free {
            get { return !RequiresRealMoney() && !RequiresVirtualCurrency(); }
        }
        
        public List<ResourceMediaInfo> MediaFiles
        {
            get
            {
                // A full context must exist before the Downloadable context is asked for. The list
                // returned is the context's own Media; otherwise a new empty list is created on
                // each call.
                if (GetContextFull() != null)
                {
                    if (this.GetContext(ContextConsts.kTraitDownloadable) is DownloadableContext context)
                    {
                        return context.Media;
                    }
                }

                return new List<ResourceMediaInfo>();
            }
        }

        public override string Name { get { return this.m_resource != null ? this.m_resource.Name : string.Empty; } }
        public override int Version { get { return this.m_resource != null ? this.m_resource.Version : -1; } }

        /// <summary>
        /// When nothing is wrapped, these date setters do nothing and the getters return
        /// default(DateTime).
        /// </summary>
        public override DateTime DateModified
        {
            get
            {
                return (this.m_resource != null) ? this.m_resource.DateModified : default(DateTime);
            }
            set
            {
                if (this.m_resource != null)
                {
                    this.m_resource.DateModified = value;
                }
            }
        }

        public override DateTime DateCreated
        {
            get
            {
                return (this.m_resource != null) ? this.m_resource.DateCreated : default(DateTime);
            }
            set
            {
                if (this.m_resource != null)
                {
                    this.m_resource.DateCreated = value;
                }
            }
        }

        public override DateTime DateAvailable
        {
            get
            {
                return (this.m_resource != null) ? this.m_resource.DateAvailable : default(DateTime);
            }
            set
            {
                if (m_resource != null)
                {
                    m_resource.DateAvailable = value;
                }
            }
        }

        public override ResourceContext GetContextFull()
        {
            return m_resource?.GetContextFull();
        }

        public override AbstractResourceContextInfo GetContext(string _trait)
        {
            return m_resource?.GetContext(_trait);
        }

        public override T GetContext<T>(string _trait)
        {
            // Without a wrapped resource this returns default(T), which is null for reference
            // types.
            return m_resource != null ? m_resource.GetContext<T>(_trait) : default(T);
        }

        public override bool HasContext(string _trait)
        {
            return m_resource != null ? m_resource.HasContext(_trait) : false;
        }

        /// <summary>
        /// Unlike the collection properties above, this returns null rather than an empty list when
        /// nothing is wrapped.
        /// </summary>
        public override List<ResourceTrait> AllTraits
        {
            get
            {
                if (m_resource != null)
                {
                    return m_resource.AllTraits;
                }

                return null;
            }
        }

        public override bool HasTrait(string _name)
        {
            if (m_resource != null)
            {
                return m_resource.HasTrait(_name);
            }

            return false;
        }

        public override bool HasTrait(ResourceTrait _trait)
        {
            if (m_resource != null)
            {
                return m_resource.HasTrait(_trait);
            }

            return false;
        }

        public override bool HasSameNameAs(IResource _resource)
        {
            if (m_resource != null)
            {
                return m_resource.HasSameNameAs(_resource);
            }

            return false;
        }

        public override object GetMeta(string _metaID)
        {
            if (m_resource != null)
            {
                return m_resource.GetMeta(_metaID);
            }

            return null;
        }

        public override bool HasMeta(string _metaID)
        {
            if (m_resource != null)
            {
                return m_resource.HasMeta(_metaID);
            }

            return false;
        }
    }
}
