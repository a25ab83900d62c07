// Stand-in for TextMesh Pro's FastAction: a list of listeners called in the order they were added.
using System;
using System.Collections.Generic;

namespace TMPro
{
    public class FastAction<A>
    {
        private readonly List<Action<A>> m_listeners = new List<Action<A>>();

        public void Add(Action<A> _listener)
        {
            if (!m_listeners.Contains(_listener))
                m_listeners.Add(_listener);
        }

        public void Remove(Action<A> _listener)
        {
            m_listeners.Remove(_listener);
        }

        public void Call(A _arg)
        {
            foreach (Action<A> listener in m_listeners.ToArray())
                listener(_arg);
        }
    }
}
