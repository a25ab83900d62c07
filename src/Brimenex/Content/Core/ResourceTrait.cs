namespace Brimenex.Content.Core
{
    /// <summary>
    /// A named tag of a resource ("theme", "buyable", "non-consumable" ...).
    /// </summary>
    public class ResourceTrait
    {
        private string m_name;

        public ResourceTrait(string _name)
        {
            m_name = _name;
        }

        public string Name
        {
            get { return m_name; }
        }

        public override string ToString()
        {
            return m_name;
        }
    }
}
