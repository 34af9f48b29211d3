/*
 * Singleton that takes a bullet from its pool and starts it with the shared enemyBulletData,
 * passing the pool along with the pose and direction.
 */
using UnityEngine;

namespace DefaultNamespace
{
    public class EnemyBulletPool : MonoSingleton<EnemyBulletPool>
    {
        public GameObjectPool Bullets;
        public BulletData enemyBulletData;
        
        public Bullet SpawnBullet(Vector3 position, Quaternion rotation, Vector2 direction)
        {
            var bullet = Bullets.Get().GetComponent<Bullet>();
            bullet.SetStartState(enemyBulletData, position, rotation, direction, Bullets,false);
            return bullet;
        }
    }
}
