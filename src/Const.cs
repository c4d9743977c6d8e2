/*
 * Declares enumerations for enemy kinds, four directions plus none, and separate lower-body and
 * upper-body animation states for the hero.
 */
using UnityEngine;

public enum EnemyType
{
    ShotGun,
    Bazooka,
    Ak,
    Bomb,
    BombSit,
    Tank
}

public enum GDirection
{
    None,
    Left,
    Right,
    Up,
    Down
}

public enum HeroBottomState
{
    Ide,
    Run,
    Jump,
    SitIde,
    SitFire,
    NoAnim,
    SitNoAnim,
    Die
}

public enum HeroTopState
{
    Ide,
    Run,
    Jump,
    SitIde,
    LookUp,
    Knife,
    Fire,
    Bomb,
    JumpFire,
    JumpBomb,
    SitFire,
    SitBomb,
    Die,
    None
}
