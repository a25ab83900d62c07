// Stand-in for Prime31's EtceteraAndroidManager: the event the permission answers arrive on.
using System;

namespace Prime31
{
    public class EtceteraAndroidManager
    {
        public class PermissionsResult
        {
            public int requestCode;
            public string[] permissions;
            public bool[] grantResults;

            public PermissionsResult(int _requestCode, string[] _permissions, bool[] _grantResults) {
                requestCode = _requestCode;
                permissions = _permissions;
                grantResults = _grantResults;
            }
        }

        public static event Action<PermissionsResult> onRequestPermissionsResultEvent;

        /// <summary>
        /// Stub-only, called at once by requestPermissions: subscribe before requesting, or the
        /// answer is lost.
        /// </summary>
        internal static void RaisePermissionsResult(PermissionsResult _result) {
            Action<PermissionsResult> _handler = onRequestPermissionsResultEvent;
            if (_handler != null) {
                _handler(_result);
            }
        }
    }
}
