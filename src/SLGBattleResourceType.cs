/// <summary>
/// Battle resource kinds, from projectiles and effects to health bars; unset values default to
/// Arrow.
/// </summary>
public enum SLGBattleResourceType
{
    Arrow,
    Stone,
    WallFall,
    BattleField,
    WeHealthBar,
    EnemyHealthBar,
    SiegeProjectileExplode,

    GeneralCapture,
    GeneralAddBuff,
    
    AddBuffZone,
    Buff,
    WeWallHealthBar,
    EnemyWallHealthBar,

}
