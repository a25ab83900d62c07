// Stand-in for Unity's AndroidJavaObject: a handle on a Java object. There is no Java VM on this
// (Linux) player; the scripts take their Android paths only on Android, so the calls that are
// reached anyway do nothing and give the default value.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string m_className;

        public AndroidJavaObject(string _className, params object[] _args) {
            m_className = _className;
        }

        public void Call(string _methodName, params object[] _args) {
        }

        public T Call<T>(string _methodName, params object[] _args) {
            return default(T);
        }

        public void CallStatic(string _methodName, params object[] _args) {
        }

        public T CallStatic<T>(string _methodName, params object[] _args) {
            return default(T);
        }

        public T GetStatic<T>(string _fieldName) {
            return default(T);
        }

        public void Dispose() {
        }

        public override string ToString() {
            return m_className;
        }
    }
}
