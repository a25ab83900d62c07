// Stand-in for Unity's Collider2D: a switchable 2D touch area (no physics runs here).
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
    }
}
