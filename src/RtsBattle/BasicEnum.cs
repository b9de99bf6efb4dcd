/*
 * Shared battle enumerations covering camps, object and unit kinds, skills, targeting, bullet
 * movement, damage, area shapes, agent attributes, stances and unit status tags.
 */
using UnityEngine;
namespace RtsBattle
{
    //战斗中阵营的类型
    public enum CampType
    {
        /// <summary>
        /// None is 0, so an unset camp reads as neither side.
        /// </summary>
        None,
        Attacker,      //进攻放
        Defender,      //防守方
    }
    //角色部队类型
    public enum EnumObjType
    {
        None,
        Soldier,
        Hero,
        Troop,
        Bullet,
    }

    //队伍类型
    public enum EnumUnitType
    {
        None,
        Infantry,        //步兵
        Archer,          //弓兵
        Cavalry,         //骑兵
        Siege,           //投掷兵
    };
    //技能释放类型
    public enum EnumSkillType
    {
        /// <summary>
        /// Values are numbered from 1, so default(EnumSkillType) is 0, which names no member.
        /// </summary>
        InfantryAttack = 1,
        RangeAttack = 2,
        CalvaryAttack = 3,
        SiegeAttack = 4,
        HeroAttack1 = 5,
        HeroAttack2 = 6,
        HeroAttack3 = 7,
    }
    //技能目标类型
    public enum EnumSkillTargetType
    {
        Enemy,
        Ally,
        Both,
        /// <summary>
        /// None is the fourth member, not the first, so an unset target type defaults to Enemy.
        /// </summary>
        None,
        EnemyTroops,
        AllyTroops,
    }

    //技能子弹移动类型
    public enum EnumSkillBulletMoveType
    {
        Instant,        //瞬间到达  
        Static,         //移动过程中保持朝向
        InputPath,       //传入路径
        RandomPath,      //随机路径
        ProjectilePath,  //抛物线路径
        FollowTarget,    //跟随目标
    }


    //子弹移动轨迹类型
    public enum EnumSkillBulletPathType
    {
        Line,
        Curve
    }

    //技能前摇结束技能中心类型
    public enum EnumSkillCenterType
    {
        Caster,
        Receiver,
        TargetPosition
    }

    //伤害类型
    public enum EnumDamageType
    {
        Physical,
        Magical,
        Penetrating,
    }

    //范围形状类型
    public enum EnumShapeType
    {
        Circle,
        Fan,
        LargeFan,
        Rectangle,
        /// <summary>
        /// None sits last, so an unset shape defaults to Circle rather than None.
        /// </summary>
        None,
    }

    //角色属性
    public enum AgentDataType
    {
        Health,
        MaxHealth,
        Speed,
        Anger,
    }

    //编队战术类型
    public enum EnumStanceType
    {
        Stance1,
        Stance2,
        Stance3,
        Stance4,
        Stance5,
    }

    // 战士状态标签
    public enum UnitStatusTag
    {
        /// <summary>
        /// None is 0, so an unset tag reads as no status.
        /// </summary>
        None = 0,
        Dizziness = 1, //眩晕
        Frozen = 2     //冰冻
    }
}
