/*
 * An asset that holds one bullet type's sprite, damage, speed and travel distance, which Bullet
 * reads while flying.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Bullet", menuName = "Bullet Data", order = 0)]
public class BulletData : ScriptableObject
{
    public Sprite sprite;
    public float damage;
    public float speed;
    public float distance;
}
