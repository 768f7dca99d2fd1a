// Stand-in for Unity's navigation (UnityEngine.AI). No navmesh is baked: an enabled agent walks
// straight to its destination, and SamplePosition answers the point itself.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        [System.NonSerialized] Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        internal void Move()
        {
            if (!enabled || destination == null) return;
            Vector3 to = destination.Value - transform.position;
            float step = speed * Time.deltaTime;
            transform.position = to.magnitude <= step ? destination.Value : transform.position + to.normalized * step;
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }
}
