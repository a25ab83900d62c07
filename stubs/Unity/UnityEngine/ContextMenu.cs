// Stand-in for Unity's ContextMenu: marks a method the editor offers in a component's menu.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public readonly string menuItem;

        public ContextMenu(string _itemName) {
            menuItem = _itemName;
        }
    }
}
