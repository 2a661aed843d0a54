// Stand-in for the Unity engine: the physics message arguments. There is no simulation; whoever
// simulates a contact sends OnCollision*/OnTrigger* with these.
namespace UnityEngine
{
    public class Collision
    {
        public Collision(GameObject gameObject) { this.gameObject = gameObject; }
        public GameObject gameObject { get; }
    }

    public class Collider : Component { }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The game imports this namespace and calls nothing in it; there is one scene.</summary>
    public static class SceneManager { }
}
