// Stand-in for Unity IAP's IAppleExtensions: the restore call of Apple's stores.
using System;

namespace UnityEngine.Purchasing
{
    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> _callback);
    }
}
