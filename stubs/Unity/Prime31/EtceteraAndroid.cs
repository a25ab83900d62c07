// Stand-in for Prime31's Etcetera plug-in for Android (EtceteraAndroid), its permission calls:
// every permission is granted, so a request answers at once through EtceteraAndroidManager.
using UnityEngine;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        public static bool checkSelfPermission(string _permission) {
            return true;
        }

        public static bool shouldShowRequestPermissionRationale(string _permission) {
            return false;
        }

        public static void requestPermissions(string[] _permissions, int _requestCode) {
            bool[] _granted = new bool[_permissions.Length];
            for (int i = 0; i < _granted.Length; i++) {
                _granted[i] = checkSelfPermission(_permissions[i]);
            }
            Debug.Log("[Etcetera] permissions requested (" + _requestCode + "): " + string.Join(", ", _permissions));
            EtceteraAndroidManager.RaisePermissionsResult(new EtceteraAndroidManager.PermissionsResult(_requestCode, _permissions, _granted));
        }
    }
}
