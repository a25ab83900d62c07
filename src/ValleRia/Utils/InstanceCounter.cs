/*
 * Hands each new instance a sequence number counted separately per type: the first counter made
 * for a type gets 0, the next gets 1, and so on.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using ValleRia.Utils.String;

namespace ValleRia.Utils
{
  public class InstanceCounter
  {
    private class NoType
    {
    }

    private static IDictionary<System.Type, int> s_countersPerType;
    private int m_cnt;

    static InstanceCounter()
    {
      s_countersPerType = new Dictionary<System.Type, int>();
    }

    public InstanceCounter(System.Type _type = null)
    {
      m_cnt = GetNextCounterAndIncrease(_type);
    }

    public int Counter
    {
      get
      {
        return m_cnt;
      }
    }

    private static int GetNextCounterAndIncrease(System.Type _type)
    {
      // A null type is counted under the private NoType, so all untyped counters share one
      // sequence.
      if (_type == null)
      {
        _type = typeof(NoType);
      }

      int cnt;
      if (!s_countersPerType.TryGetValue(_type, out cnt))
      {
        s_countersPerType[_type] = 0;
        cnt = 0;
      }

      s_countersPerType[_type]++;
      return cnt;
    }

    public override string ToString()
    {
      return string.Format("[Instance#{0}]", Counter);
    }
  }
}
