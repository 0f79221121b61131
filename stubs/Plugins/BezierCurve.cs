// Stand-in for the Bezier Curve Editor asset (BezierCurve, BezierPoint), not the real thing: a curve is a
// component holding its points (two by default), each with a position and two handles, as PlayerMove sets them.
using System;
using UnityEngine;

public class BezierCurve : MonoBehaviour
{
    public BezierPoint[] points = { new BezierPoint(), new BezierPoint() };
}

[Serializable]
public class BezierPoint
{
    public Vector3 position;
    public Vector3 handle1;
    public Vector3 handle2;
}
