/*
 * A keyed container that holds lazy Creator delegates and resolved objects side by side. A lookup
 * first checks the resolved objects; otherwise it runs the key's Creator once, stores the result
 * and returns it, and a missing key throws KeyNotFoundException. Compose merges two containers
 * into a new one in which the argument's entries take precedence.
 */
using System.Collections.Generic;
namespace Brimenex.Core.Config
{
    public sealed class ComposableConfigContainer : IComposableConfigContainer
    {
        /// <summary>
        /// Creators receive the container doing the lookup, which after composition is the merged
        /// one, so dependencies resolve across recipes.
        /// </summary>
        public delegate object Creator(IComposableConfigContainer _container, ConfigParameters _parameters);

        private Dictionary<string, object> m_cachedObjects;
        private Dictionary<string, Creator> m_creators;

        public ComposableConfigContainer()
        {
            m_creators = new Dictionary<string, Creator>();
            m_cachedObjects = new Dictionary<string, object>();
        }

        public ComposableConfigContainer(string _key, object _obj) : this()
        {
            // A value stored through this constructor is wrapped in a Creator, so even a Creator
            // passed as _obj ends up being returned rather than called.
            m_creators[_key] = (container, parameters) => { return _obj; };
        }

        public ComposableConfigContainer(string _key, Creator _creator) : this()
        {
            m_creators[_key] = _creator;
        }

        /// <summary>
        /// Because this is declared new, the setter applies only through a reference typed as
        /// ComposableConfigContainer. A Creator goes to the creator table and any other value goes
        /// straight to the resolved table.
        /// </summary>
        public new object this [string _key]
        {
            get { return base[_key]; }
            set
            {
                if (value is Creator)
                {
                    m_creators[_key] = value as Creator;
                }
                else
                {
                    m_cachedObjects[_key] = value;
                }
            }
        }

        public override object this[string _key, ConfigParameters _params]
        {
            get
            {
                if (m_cachedObjects.ContainsKey(_key))
                {
                    object obj = m_cachedObjects[_key];
                    // A resolved entry that is itself a Creator is invoked on every lookup instead
                    // of being cached. This happens when a Creator returns another Creator.
                    if (obj is Creator)
                    {
                        return (obj as Creator)(this, _params);
                    }
                    return obj;
                }

                if (m_creators.ContainsKey(_key))
                {
                    // The Creator's result is cached, even if it is null, and the recursive call
                    // then returns it or invokes it if it is a Creator. Parameters passed on later
                    // lookups are therefore ignored.
                    m_cachedObjects[_key] = m_creators[_key](this, _params);
                    return this[_key, _params];
                }

                throw new KeyNotFoundException(_key + " was not found");
            }
        }

        public override IComposableConfigContainer Compose(IComposableConfigContainer _container)
        {
            if (_container is ComposableConfigContainer)
            {
                var other = _container as ComposableConfigContainer;
                var dst = new ComposableConfigContainer();
                foreach (var pair in m_creators)
                {
                    dst.m_creators[pair.Key] = pair.Value;
                }

                foreach (var pair in other.m_creators)
                {
                    dst.m_creators[pair.Key] = pair.Value;
                }

                // A resolved value from this container is dropped when the other container has a
                // Creator for that key. For example, if this holds x = 1 and the other has a
                // creator for x, the merged container runs the other's creator. If instead the
                // other holds a resolved x = 2 and this has a creator, lookups return 2 because
                // resolved values are checked first.
                foreach (var pair in m_cachedObjects)
                {
                    if (!other.m_creators.ContainsKey(pair.Key))
                    {
                        dst.m_cachedObjects[pair.Key] = pair.Value;
                    }
                }

                foreach (var pair in other.m_cachedObjects)
                {
                    dst.m_cachedObjects[pair.Key] = pair.Value;
                }
                return dst;
            }
            else
            {
                // Composition is only supported between two instances of this concrete class.
                throw new System.NotImplementedException("Composition with other types of IComposableConfigContainer is not yet implemented");
            }
        }
    }
}
