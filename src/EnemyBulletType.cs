/*
 * Enumerates the kinds of projectile an enemy can launch.
 */
using UnityEngine;

public enum EnemyBulletType
{
    Mine,
    GunBullet,
    Bazooka,
    Bomb,
    BombSit,
    BombPlane,
    Tank
}
