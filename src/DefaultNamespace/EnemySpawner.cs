/*
 * Drives enemy waves: while both isGameStarted and the UI's isGamePlaying hold, Update counts down
 * three timers, one spawning a random enemy type at a random point inside the borders, one
 * shortening the gap between those spawns, and one placing a Spawner after a random delay. Enemies
 * come from one of four pools and receive that pool in SetStartState.
 */
using System;
using Unity.Mathematics;
using UnityEngine;

namespace DefaultNamespace
{
    public class EnemySpawner : MonoSingleton<EnemySpawner>
    {
        public Vector2 SpawnBordersX;
        public Vector2 SpawnBordersY;

        public GameObjectPool CasterPool;
        public GameObjectPool ReplicaPool;
        public GameObjectPool TankPool;
        public GameObjectPool NormalGuyPool;
        public GameObjectPool SpawnerPool;

        public float SpawnTimerMax = 10f;
        public float SpawnTimerMin = 0.5f;

        public float SpawnSpeedDecreaseTimer = 5f;
        public float SpawnSpeedDecreaseAmount = 1f;
        public bool isGameStarted = true;
        private float _spawnerSpawnTimer;
        public Vector2 SpawnerSpawnTime;

        private float _currentSpawnTimer;
        private float _decreaseTimer;
        /// <summary>
        /// _spawnTimer and _spawnerSpawnTimer start at zero, so the first active frame spawns both
        /// an enemy and a Spawner.
        /// </summary>
        private float _spawnTimer;

        private void Start()
        {
            _decreaseTimer = SpawnSpeedDecreaseTimer;
            _currentSpawnTimer = SpawnTimerMax;
        }

        private void Update()
        {
            if (!isGameStarted) return;
            if (!UiManager.Instance.isGamePlaying) return;
            _spawnTimer -= Time.deltaTime;
            _decreaseTimer -= Time.deltaTime;
            _spawnerSpawnTimer -= Time.deltaTime;

            if (_spawnTimer <= 0)
            {
                SpawnEnemy(GetRandomEnemyPosition(), GetRandomEnemyPool());
                // The interval set here is the one current at spawn time, clamped: with Max 10,
                // Min 0.5 and a loss of 1 every 5 s, gaps run 10, 9, and so on until
                // _currentSpawnTimer drops below 0.5, after which every gap stays 0.5.
                _spawnTimer = Mathf.Clamp(_currentSpawnTimer, SpawnTimerMin, SpawnTimerMax);
            }

            if (_decreaseTimer <= 0)
            {
                // The step itself is clamped into [Min, Max], so an amount of 0.1 with Min 0.5
                // still removes 0.5; _currentSpawnTimer may go negative, which the clamp on the
                // spawn interval absorbs.
                _currentSpawnTimer -= Mathf.Clamp(SpawnSpeedDecreaseAmount, SpawnTimerMin, SpawnTimerMax);
                _decreaseTimer = SpawnSpeedDecreaseTimer;
            }

            if (_spawnerSpawnTimer <= 0)
            {
                _spawnerSpawnTimer = SpawnerSpawnTime.GetRandomValue();
                SpawnSpawner();
            }
        }

        private void SpawnSpawner()
        {
            SpawnerPool.Get().GetComponent<Spawner>().SetStartState(GetRandomEnemyPosition(), quaternion.identity,
                Vector2.up,
                SpawnerPool);
        }

        private Vector2 GetRandomEnemyPosition()
        {
            var x = UnityEngine.Random.Range(SpawnBordersX.x, SpawnBordersX.y);
            var y = UnityEngine.Random.Range(SpawnBordersY.x, SpawnBordersY.y);

            return new Vector2(x, y);
        }

        private GameObjectPool GetRandomEnemyPool()
        {
            // The integer overload excludes the upper bound, so results are 0 to 3 and each pool
            // has equal odds.
            switch (UnityEngine.Random.Range(0, 4))
            {
                case 0:
                    return CasterPool;
                case 1:
                    return ReplicaPool;
                case 2:
                    return TankPool;
                case 3:
                    return NormalGuyPool;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public BaseEnemy SpawnEnemy(Vector2 position, GameObjectPool gameObjectPool)
        {
            var enemy = gameObjectPool.Get().GetComponent<BaseEnemy>();
            enemy.SetStartState(position, Quaternion.identity, Vector2.up, gameObjectPool);
            return enemy;
        }

        public BaseEnemy SpawnRandomEnemy(Vector2 position)
        {
            return SpawnEnemy(position, GetRandomEnemyPool());
        }
    }
}
