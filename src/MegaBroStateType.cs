/*
 * Enums for Bezier control point modes, spline walker looping and MegaBro boss states.
 */
using UnityEngine;

public enum BezierControlPointMode
{
    Free,
    Aligned,
    Mirrored
}

public enum SplineWalkerMode
{
    Once,
    Loop,
    PingPong
}

public enum MegaBroStateType
{
    None, Base, Invisible, Heal, Shaman, Explosive
}
