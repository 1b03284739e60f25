// Stand-in for Unity's navigation (UnityEngine.AI.NavMeshAgent): no navmesh; each frame an agent
// that isn't stopped moves straight toward its destination at its speed, facing the way it goes,
// until it is within stoppingDistance.
using UnityEngine;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        private Vector3? destination;

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        internal void Move(float deltaTime)
        {
            if (isStopped || destination == null)
            {
                return;
            }
            Vector3 way = destination.Value - transform.position;
            float distance = way.magnitude;
            if (distance <= stoppingDistance)
            {
                return;
            }
            transform.position += way / distance * System.Math.Min(speed * deltaTime, distance - stoppingDistance);
            transform.rotation = Quaternion.LookRotation(new Vector3(way.x, 0, way.z));
        }
    }
}
