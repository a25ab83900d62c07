using System.Collections.Generic;

namespace ValleRia.Collections
{
  /// <summary>
  /// Items kept by a string id, in the order their ids were first added. Adding an id again
  /// replaces its item; GetItem of an unknown id gives default(T).
  /// </summary>
  public class CollectionByStringID<T>
  {
    private Dictionary<string, T> m_items;
    private List<string> m_keys;

    public CollectionByStringID()
    {
      m_items = new Dictionary<string, T>();
      m_keys = new List<string>();
    }

    public void Add(string _id, T _item)
    {
      if (!m_items.ContainsKey(_id))
      {
        m_keys.Add(_id);
      }
      m_items[_id] = _item;
    }

    public T GetItem(string _id)
    {
      T item;
      return m_items.TryGetValue(_id, out item) ? item : default(T);
    }

    public IList<string> AllKeys
    {
      get { return new List<string>(m_keys); }
    }

    public IList<T> AllItems
    {
      get { return m_keys.ConvertAll(key => m_items[key]); }
    }
  }
}
