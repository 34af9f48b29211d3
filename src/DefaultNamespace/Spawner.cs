using System.Collections;
using UnityEngine;

namespace DefaultNamespace
{
    /// <summary>
    /// A spawn mark: after its delay it spawns one random enemy at its place and goes back to its pool.
    /// </summary>
    public class Spawner : MonoBehaviour
    {
        [SerializeField] private float _spawnDelay = 1f;

        private GameObjectPool _pool;

        public void SetStartState(Vector3 position, Quaternion rotation, Vector2 direction, GameObjectPool pool)
        {
            transform.position = position;
            transform.rotation = rotation;
            _pool = pool;
            StartCoroutine(SpawnAfterDelay());
        }

        private IEnumerator SpawnAfterDelay()
        {
            yield return new WaitForSeconds(_spawnDelay);
            EnemySpawner.Instance.SpawnRandomEnemy(transform.position);
            AudioManager.Instance.PlaySpawnClip();
            _pool.Add(gameObject);
        }
    }
}
