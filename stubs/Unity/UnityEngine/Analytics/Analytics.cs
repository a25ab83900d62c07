// Stand-in for Unity Analytics (UnityEngine.Analytics.Analytics): sends nothing; logs the user ID,
// each custom event with its parameters and each transaction.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void SetUserId(string _userId) {
            Debug.Log("[UnityAnalytics] user ID " + _userId);
        }

        public static void CustomEvent(string _customEventName, IDictionary<string, object> _eventData) {
            List<string> _pairs = new List<string>();
            foreach (KeyValuePair<string, object> _pair in _eventData) {
                _pairs.Add(_pair.Key + "=" + _pair.Value);
            }
            Debug.Log("[UnityAnalytics] event " + _customEventName + " {" + string.Join(", ", _pairs.ToArray()) + "}");
        }

        public static void Transaction(string _productId, decimal _amount, string _currency, string _receiptPurchaseData, string _signature) {
            Debug.Log("[UnityAnalytics] transaction " + _productId + " " + _amount + " " + _currency);
        }
    }
}
