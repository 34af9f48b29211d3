using UnityEngine;

namespace DefaultNamespace
{
    public static class VectorExtensions
    {
        public static Vector2 ToXY(this Vector3 vector)
        {
            return new Vector2(vector.x, vector.y);
        }

        /// <summary>
        /// A random value from x (min) to y (max), as the spawn borders hold them.
        /// </summary>
        public static float GetRandomValue(this Vector2 range)
        {
            return Random.Range(range.x, range.y);
        }
    }
}
