// Stand-in for NGUI's BetterList: a list that counts its items with `size`.
using System.Collections.Generic;

public class BetterList<T>
{
    private readonly List<T> m_items = new List<T>();

    public int size { get { return m_items.Count; } }

    public T this[int _index] { get { return m_items[_index]; } }

    public void Add(T _item)
    {
        m_items.Add(_item);
    }

    public bool Remove(T _item)
    {
        return m_items.Remove(_item);
    }
}
