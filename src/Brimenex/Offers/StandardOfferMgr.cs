/*
 * Builds the player's offer lists by joining every resource with the "offer" trait with expiration
 * timestamps kept in the user's "__UserData__" resource. GetOffers reads each offer's stored UNIX
 * seconds as a UTC date and filters by expiry and by whether the user owns the original item.
 * Every public lookup rebuilds ActiveOffers or ActiveAndPastOffers on each call, rereading
 * resources and user data. Activation is requested by dispatching an "activate_user_offer"
 * transaction command.
 */
using System;
using System.Collections.Generic;
using ValleRia.Offers;
using ValleRia.Utils.Date;
using ValleRia.Logging;
using ValleRia.StlAbstraction;
using Brimenex.Core;
using Brimenex.Commands;

namespace Brimenex.Offers
{
	public class StandardOfferMgr : IOfferMgr, IOfferProvider
	{
		private const string kUserDataResource = "__UserData__";
		private const string kOfferTraitname = "offer";
		
		public StandardOfferMgr()
		{
		}
		
		#region IOfferMgr
		
		/// <summary>
		/// Lists unexpired offers whose original item the user does not own yet. PastOffers holds
		/// only expired offers, owned or not. ActiveAndPastOffers holds every stored offer that has
		/// a context.
		/// </summary>
		public IList<Offer> ActiveOffers{ get { return GetOffers(true, false, false); } }
		public IList<Offer> PastOffers{ get { return GetOffers(false, true, true); } }
		public IList<Offer> ActiveAndPastOffers{ get { return GetOffers(true, true, true); } }
		
		/// <summary>
		/// Returns an empty list when the user-data resource is missing. An offer is listed only if
		/// its expiration key is in user data and its context is not null. The flags then choose by
		/// expiry and ownership.
		/// </summary>
		private IList<Offer> GetOffers(bool _includeActive, bool _includeInactive, bool _includeOwned)
		{
			List<Offer> result = new List<Offer>();
			
			var userResourceSnip = Luminus.Instance.UserStateMgr.GetResource(kUserDataResource);
			if (userResourceSnip == null)
				return result;
			
			IEnumerable<string> activeOfferIDs = userResourceSnip.GetUserDataKeys();
			
			foreach(var offerCtxKvp in AllOfferContexts )
			{
				var offerID = offerCtxKvp.Key;
				if (IsStoredOffer(offerID, activeOfferIDs) == false)
					continue;
				
				int timestampInSeconds = 0; 
				// The stored value must be a boxed int. Anything else falls back to 0, the UNIX
				// epoch, which counts as expired against any later last-access time.
				try{ timestampInSeconds = (int)userResourceSnip.GetUserData(GetExpDateID(offerID)); }
				catch(Exception e){ timestampInSeconds = 0; Logger.Error("Cannot parse expiration timestamp for offer:" + offerID + ", error=" + e); }
				
				DateTime expDate = DateUtils.dateFromUNIXTimestampUTC(timestampInSeconds);
				
				// An offer is expired when its date lies strictly before the last recorded access
				// time, not the current clock.
				bool isExpired = HasOfferExpired(expDate);
				if (isExpired == true && _includeInactive == false)
					continue;
				
				if (isExpired == false && _includeActive == false)
					continue;
				
				OfferContext context = offerCtxKvp.Value;
				if (context == null)
					continue;
				
				if (Luminus.Instance.UserHasResource(context.OriginalItemID) == true && _includeOwned == false)
					continue;

				Offer offer = CreateOffer(offerID, context, expDate);
				result.Add(offer);
			}
			
			return result;
		}
		
		/** @copydoc IOfferMgr::GetBestOfferForItem() */
		public Offer GetBestOfferForItem(string _originalItemID)
		{
			return OfferUtils.GetBestDeal(_originalItemID, ActiveOffers);
		}
		
		/** @copydoc IOfferMgr::ItemHasActiveOffer() */
		public bool ItemHasActiveOffer(string _originalItemID)
		{
			return GetBestOfferForItem(_originalItemID) != null;
		}
		
		/** @copydoc IOfferMgr::IsOfferActive() */
		public bool IsOfferActive(string _offerItemID)
		{
			foreach(Offer offer in ActiveOffers)
			{
				if (offer.OfferID == _offerItemID)
					return true;
			}
			return false;
		}
		
		public Offer GetOfferInfo(string _offerItemID)
		{
			foreach(Offer offer in ActiveAndPastOffers)
			{
				if (offer.OfferID == _offerItemID)
					return offer;
			}
			return null;
		}
		
		/** @copydoc IOfferProvider::GetOffer() */
		public Offer GetOffer(string _purchasableResourceID)
		{
			// Maps the purchasable id back to its original item before the search. Asking with
			// either the associated item or the original item finds the same offer.
			return GetBestOfferForItem(GetOriginalItemID(_purchasableResourceID));
		}
		
		/** @copydoc IOfferProvider::GetOriginalItemID() */
		public string GetOriginalItemID(string _purchasableResourceID)
		{
			foreach(var kvp in AllOfferContexts)
			{
				OfferContext context = kvp.Value;
				if (context == null)
					continue;
				
				if (context.AssociatedItemID == _purchasableResourceID)
					return context.OriginalItemID;
			}
			
			// No context lists this id as its associated item, so it is treated as an original
			// item id.
			return _purchasableResourceID;
		}
		
		/** @copydoc IOfferMgr::ActivateOffer() */
		public bool ActivateOffer(string _offerResourceID)
		{
			// Always returns true. The transaction's outcome is not reported back here.
			AbstractCommandParams param = new TransactionParams("activate_user_offer", new List<string> { _offerResourceID }, new Dictionary<string, string>());
			Luminus.Instance.ExecuteCommand(new BasicCommand("execute_transaction", param));
			return true;
		}
		
		#endregion
		
		#region Helpers
		
		private bool IsStoredOffer(string _offerResourceID)
		{
			foreach(Offer offer in ActiveOffers)
			{
				if (offer.OfferID == _offerResourceID)
					return true;
			}
			return false;
		}
		
		private bool IsStoredOffer(string _offerResourceID, IEnumerable<string> _activeOfferIDs)
		{
			foreach(var currOfferID in _activeOfferIDs)
			{
				// User-data keys hold expiration entries, so the offer id is compared in its
				// "_exp" form.
				if (currOfferID == GetExpDateID(_offerResourceID))
					return true;
			}
			return false;
		}
		
		private bool HasOfferExpired(DateTime _expirationDate)
		{
			return _expirationDate < LastAccess;
		}
		
		private DateTime LastAccess { get { return ValleRia.Core.SW.LastAccessProvider.LastAccessUTC; } }
		
		private Offer CreateOffer(string _offerID, OfferContext _context, DateTime _expirationDate)
		{
			return new Offer(_offerID, 
			                 _context.OriginalItemID, 
			                 _context.AssociatedItemID, 
			                 _context.DiscountType, 
			                 _expirationDate);
		}
		
		/// <summary>
		/// Rebuilt on every read and keyed by resource name. A later resource with the same name
		/// overwrites an earlier one, and a context may be null.
		/// </summary>
		private IDictionary<string, OfferContext> AllOfferContexts
		{
			get
			{
				var offers = Luminus.Instance.ResourceMgr.GetResourcesByTrait(kOfferTraitname);
				var result = new Dictionary<string, OfferContext>();
				foreach(var resource in offers)
				{
					result[resource.Name] = GetOfferContextFromResource(resource);
				}
				return result;
			}
		}
		
		private OfferContext GetOfferContextFromResource(Resources.GameResource _resource)
		{
			return _resource.GetContext<OfferContext>(kOfferTraitname);
		}
		
		private string GetExpDateID(string _resourceID)
		{
			// For example, offer id "gem_pack" gives the key "gem_pack_exp".
			return string.Format("{0}_exp", _resourceID);
		}
		#endregion
	}
}
