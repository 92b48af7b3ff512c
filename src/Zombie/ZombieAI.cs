using UnityEngine;

namespace Zombie
{
    /// <summary>
    /// Walks a living zombie at its speed toward its target: trueTarget, or the player's car when
    /// there is none. It follows the car only within followRange unless it has been sent at its
    /// target (TargetPlayer).
    /// </summary>
    public class ZombieAI : BreadcrumbAi.Ai
    {
        public float speed;
        public float followRange = 30f;
        public Transform trueTarget;

        private bool isSent;

        public void TargetPlayer(bool send, Transform target)
        {
            isSent = send;
            trueTarget = target;
        }

        void Update()
        {
            Transform target = trueTarget != null ? trueTarget : VehicleHealth.Instance.transform;
            if (lifeState == LIFE_STATE.IsAlive &&
                (isSent || Vector3.Distance(transform.position, target.position) <= followRange))
            {
                transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
            }
        }
    }
}
