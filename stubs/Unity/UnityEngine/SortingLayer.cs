// Stand-in for Unity's SortingLayer: gives each layer name a stable id, as the project settings would.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct SortingLayer
    {
        private static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();

        public static int NameToID(string _name)
        {
            int id;
            if (!s_ids.TryGetValue(_name ?? "", out id))
            {
                id = s_ids.Count + 1;
                s_ids[_name ?? ""] = id;
            }
            return id;
        }
    }
}
