namespace ValleRia.PromoCampaigns
{
    /// <summary>
    /// An active promo event: its ID and its meta.
    /// </summary>
    public class PromoEvent
    {
        public readonly string ID;
        public readonly PromoEventMeta Meta;

        public PromoEvent(string _id, PromoEventMeta _meta)
        {
            ID = _id;
            Meta = _meta;
        }

        public override string ToString()
        {
            return string.Format("[PromoEvent: ID={0}, Meta={1}]", ID, Meta);
        }
    }
}
