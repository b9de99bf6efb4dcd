/*
 * Movement implementation kinds; an unset field holds Default, the zero value.
 */
namespace RtsBattle.FSM {
    public enum MoverType
    {
        Default,
        Simple,
        Simple2,
        SimpleNav,
        Astar,
        AstarNav
    }
}
