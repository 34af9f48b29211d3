// Stand-in for Unity.Mathematics: its quaternion, as EnemySpawner passes it to a Quaternion parameter.
namespace Unity.Mathematics
{
    public struct quaternion
    {
        private UnityEngine.Quaternion _value;

        public static quaternion identity => new() { _value = UnityEngine.Quaternion.identity };

        public static implicit operator UnityEngine.Quaternion(quaternion q) => q._value;
    }
}
