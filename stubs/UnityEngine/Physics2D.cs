// Stand-in for UnityEngine.Collider2D and BoxCollider2D: plain holders, no physics.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }
}
