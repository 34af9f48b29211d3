// Stand-in for the A* Pathfinding Project (Pathfinding): AIPath goes straight toward its
// AIDestinationSetter's target, since the stand-in world has no obstacles, and stops on arrival.
using UnityEngine;

namespace Pathfinding
{
    public class AIDestinationSetter : MonoBehaviour
    {
        public Transform target;
    }

    public class AIPath : MonoBehaviour
    {
        public bool canMove = true;
        public bool isStopped;
        public float maxSpeed = 1;

        private void Update()
        {
            var target = GetComponent<AIDestinationSetter>().target;
            if (canMove && !isStopped && target != null)
                transform.position = Vector3.MoveTowards(transform.position, target.position, maxSpeed * Time.deltaTime);
        }
    }
}
