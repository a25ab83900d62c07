/*
 * Keeps promo metadata as serialized strings in persistent storage, keyed by promo id. A separate
 * storage key holds the comma-joined ids of every event meta ever added. Completed event ids live
 * in a user game metric instead and are replaced through an "update_user_metric" command. Active
 * events are all event ids minus the completed ones. Because both lists are comma-joined and
 * split, ids must not contain commas.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ValleRia.Utils.String;
using ValleRia.PromoCampaigns;
using ValleRia.PersistentStorage;
using ValleRia.Logging;
using Brimenex.Core;
using Brimenex.GameMetrics;
using Brimenex.Commands;

namespace Brimenex.PromoCampaigns
{
	public class StandardPromoMetaStorage: IPromoMetaStorage, IPromoMetaProvider
	{
		private const string kAllEventsKeys = "sw_all_promo_events";
		private const string kCompletedEventsMetric = "brimenex_completed_promo_events";
		
		private IPersistentStorage m_storage;
		
		public StandardPromoMetaStorage(IPersistentStorage _storage)
		{
			m_storage = _storage;
		}
		
		#region SW IPromoMetaProvider
		
		#region Promo Event specific things
		
		public IList<PromoEvent> ActiveEvents
		{
			get
			{
				var res = new List<PromoEvent>();
				// Ids with no stored meta, or with meta that is not a PromoEventMeta, make
				// GetMeta<T> return null. These ids are logged and skipped.
				foreach(var promoID in ActivePromoEventIDs)
				{
					PromoEventMeta eventMeta = GetMeta<PromoEventMeta>(promoID);
					if (eventMeta != null)
						res.Add( new PromoEvent(promoID, eventMeta) );
					else
						Luminus.Logger.Error("Could not find meta info for promo: " + promoID + ". We cannot add this promo event to the list of active events.");
				}
				return res;
			}
		}
		
		public IList<string> CompletedEventIDs
		{
			get
			{
				string completedPromoIDsStr = Luminus.Instance.GameMetricsMgr.GetMetric(kCompletedEventsMetric, string.Empty);
				// An empty or unset metric yields an empty list, because empty entries are
				// dropped.
				return completedPromoIDsStr.Split(",", StringSplitOptions.RemoveEmptyEntries).ToList();
			}
		}

		public AbstractPromoMeta GetMeta(string _id)
		{
			// Null marks a missing entry. The method returns null before any unserializing is
			// tried.
			string metaStr = m_storage.Get<string>(_id, null);
			if (metaStr == null)
			{
				Logger.Info(" GetMeta(" + _id + ") --> " + metaStr);
				return null;
			}
			
			AbstractPromoMeta result = PromoMetaFactory.CreateMeta( PromoUtils.UnserializeMeta(metaStr) );
			if (result == null)
				Luminus.Logger.Error("Could not find meta info for promo: " + _id + ". Will return null.");
			return result;
		}
		
		public T GetMeta<T>(string _id) where T: AbstractPromoMeta
		{
			return GetMeta(_id) as T;
		}
		
		/** Adds the meta to this storage.
		 * NOTE: if meta is of type 'PromoEventMeta', then alos add its id to the list of event IDs  */
		public void AddMeta(string _id, AbstractPromoMeta _meta)
		{
			string metaStr = PromoUtils.SerializeMeta(_meta);
			if (metaStr == null)
			{
				Logger.Error("Cannot store promo meta for '" + _id + "', there was a problem while serializing.");
				return;
			}
			
			m_storage.Set(_id, metaStr);
			Logger.Info(" AddedMeta(" + _id + ") --> " + metaStr);
			// Only event metas join the event-id list. The id is added once, and the whole list is
			// rewritten on each add.
			if (_meta is PromoEventMeta)
			{
				var allPromoEventsList = AllPromoEventIDs;
				if (allPromoEventsList.Contains(_id) == false)
					allPromoEventsList.Add(_id);
				m_storage.Set(kAllEventsKeys, allPromoEventsList.Join(","));
			}
		}
		
		public void MarkPromoComplete(string _id)
		{
			var completedEvents = CompletedEventIDs;
			if (completedEvents.Contains(_id) == false)
				completedEvents.Add(_id);
			
			var completeIDsString = completedEvents.Join(",");
			// REPLACE writes the whole deduplicated list, not just the new id.
			Luminus.Instance.ExecuteCommand(new BasicCommand("update_user_metric", new MetricStateParams(MetricModifyAction.REPLACE, kCompletedEventsMetric, completeIDsString)));
		}

		public IList<string> AllPromoEventIDs
		{
			get
			{
				string allPromoEventIdsStr = m_storage.Get(kAllEventsKeys, string.Empty);
				return allPromoEventIdsStr.Split(",", StringSplitOptions.RemoveEmptyEntries).ToList();
			}
		}

		/// <summary>
		/// For example, all ids "a,b,c" with completed "b" give active ids a and c.
		/// </summary>
		public IList<string> ActivePromoEventIDs
		{
			get
			{
				// An active promo event is one that is not complete
				return AllPromoEventIDs.Except( CompletedEventIDs ).ToList();
			}
		}
		
		#endregion
		
		#endregion
	}
}
