/*
 * Enumerations for camera states and hit-reaction movement, each defaulting to None.
 */
using UnityEngine;

namespace RtsBattle
{
    public enum CameraState
    {
        None,
        Drag,
        Shake,
    }

    public enum EnumBeatMotionType
    {
        None,
        Curve,        //受击移动有方向曲线
        BeatBack,     //受击击退
    }

}
