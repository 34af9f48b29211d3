/*
 * Ranged enemy that attacks by firing one pooled bullet from shootPoint toward its target.
 */
using UnityEngine;

namespace DefaultNamespace
{
    public class CasterEnemy : BaseEnemy
    {
        [SerializeField] private GameObject projectilePrefab;
        [SerializeField] private Transform shootPoint;
        public float shootRange = 5f;
        public float shootCooldown = 1f;

        public override void Attack()
        {
            var vectorToTarget = (target.position.ToXY() - transform.position.ToXY()).normalized;
            var targetAngle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
            // Atan2 measures from +x and local up is +y, so subtracting 90 aims up along the shot:
            // a target due right gives 0, so z = -90.
            var rotation = Quaternion.Euler(0, 0, targetAngle - 90);
            EnemyBulletPool.Instance.SpawnBullet(shootPoint.position,
                rotation,
                vectorToTarget
            );
        }
    }
}
