// Stand-in for Unity's AndroidJavaClass: a handle on a Java class, for its static members (see
// AndroidJavaObject: no Java VM here).
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string _className) : base(_className) { }
    }
}
