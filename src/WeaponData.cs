/*
 * Asset holding a weapon's bullet settings, pellet count and spread angles in degrees.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Weapon", menuName = "Weapon Data")]
public class WeaponData : ScriptableObject 
{
    public new string name;
    public BulletData bulletData;
    public int bulletCount;
    public float spreadAngle; 
    public float spreadAngleOffset;
}
