/*
 * Pairs a feature ID with a duration, and gathers such pairs into a string-keyed collection. The
 * offline activator walks a resource's collection and uses each entry's Duration whenever the
 * caller passes a negative duration, as the one-argument ActivateFeature overload does with -1
 * seconds.
 */
using System;
using ValleRia.Collections;
using ValleRia.Utils.Date;

namespace Brimenex.ExpiringAccess
{
    public class ExpiringAccessInfo
	{
		private string m_featureID;
		private TimeSpan m_duration;
		
		public ExpiringAccessInfo( string _featureID, TimeSpan _duration )
		{
			m_featureID = _featureID;
			m_duration = _duration;
		}
		
		public string FeatureID
		{
			get
			{
				return m_featureID;
			}
		}
		
		public TimeSpan Duration
		{
			get
			{
				return m_duration;
			}
		}
		
		public override string ToString()
		{
			return string.Format("[ExpiringContent: FeatureID={0}, Duration={1}]",
                this.FeatureID,
                this.Duration);
		}
	}
	
	///
	/// Simple class to store multiple instances of ExpiringAccessInfo, keyed by FeatureID.
	/// 
	public class ExpiringAccessInfoCollection : CollectionByStringID<ExpiringAccessInfo>
	{
		public ExpiringAccessInfoCollection() : base()
		{
		}
		
		public override string ToString()
		{
			return string.Format("[ExpiringAccessInfoCollection: Content={0}]", this.AllItems.Dump());
		}
	}
}
