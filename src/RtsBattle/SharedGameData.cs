using UnityEngine;
namespace RtsBattle
{
    //buff类型
    public enum EnumBuffType
    {
        Buring = 0,     //灼烧
        Freeze = 1,     //冰冻
        Heal = 2,       //治疗
        KnockAway = 3,  //击飞
        AttackEnhance = 4,   //攻击增强

        /// <summary>
        /// At 1000, apart from 0-4; an unset buff type reads as Buring, not NoEffect.
        /// </summary>
        NoEffect    = 1000, //没有效果
    }
    //buff操作类型
    public enum EnumBuffOperType
    {
        Add,        //添加buff
        Remove      //移除buff
    }

    //buff控制类型
    public enum EnumBuffControlType
    {
        DisableBehaviour,      //禁用AiController控制组件
        DisableAnimator,       //禁用动画组件
        EnableObstacle,        //Enable Obstacle
    }
}
