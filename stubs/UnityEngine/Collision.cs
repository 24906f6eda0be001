// Stands in for UnityEngine.Collision of the Unity 4 engine: what OnCollisionEnter/OnCollisionStay
// receive. The stand-in runs no physics, so no collision is ever reported.
namespace UnityEngine
{
    public class Collision
    {
    }
}
