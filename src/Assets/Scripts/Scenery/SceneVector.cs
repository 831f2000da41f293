/*
 * A serializable named pair of rectangular zones, an active zone and a follow zone, each held as
 * min and max X and Y in a CustomVector. Constructors fill the bounds from eight floats, from
 * min/max Vector2 pairs, or from two existing CustomVectors. The empty and full properties report
 * whether all eight bounds are zero or all are non-zero.
 */
using System;
using UnityEngine;

[Serializable]
public class SceneVector
{
    public string name = "";
    public CustomVector activeZone = new CustomVector(0, 0, 0, 0);
    public CustomVector followZone = new CustomVector(0, 0, 0, 0);
    
    /// <summary>
    /// True only when all eight bounds are 0, as after the parameterless constructor.
    /// </summary>
    public bool empty =>
        activeZone.minX == 0 && activeZone.maxX == 0 && activeZone.minY == 0 &&
        activeZone.maxY == 0 && followZone.minX == 0 && followZone.maxX == 0 &&
        followZone.minY == 0 && followZone.maxY == 0;

    /// <summary>
    /// Not the opposite of empty: with some bounds zero, such as minX 0 and maxX 5, both empty and
    /// full are false, and a bound that really is 0 keeps full false.
    /// </summary>
    public bool full =>
        activeZone.minX != 0 && activeZone.maxX != 0 && activeZone.minY != 0 &&
        activeZone.maxY != 0 && followZone.minX != 0 && followZone.maxX != 0 &&
        followZone.minY != 0 && followZone.maxY != 0;

    public SceneVector(
        float activeMinX, float activeMaxX, float activeMinY, float activeMaxY,
        float followMinX, float followMaxX, float followMinY, float followMaxY)
    {
        activeZone.minX = activeMinX;
        activeZone.maxX = activeMaxX;
        activeZone.minY = activeMinY;
        activeZone.maxY = activeMaxY;
        followZone.minX = followMinX;
        followZone.maxX = followMaxX;
        followZone.minY = followMinY;
        followZone.maxY = followMaxY;
    }

    /// <summary>
    /// Each Vector2 carries one range, with x as the minimum and y as the maximum; e.g. activeX (2,
    /// 8) gives minX 2 and maxX 8.
    /// </summary>
    public SceneVector(Vector2 activeX, Vector2 activeY, Vector2 followX, Vector2 followY)
    {
        activeZone.minX = activeX.x;
        activeZone.maxX = activeX.y;
        activeZone.minY = activeY.x;
        activeZone.maxY = activeY.y;
        followZone.minX = followX.x;
        followZone.maxX = followX.y;
        followZone.minY = followY.x;
        followZone.maxY = followY.y;
    }

    /// <summary>
    /// The given zones replace the zero zones created by the field initializers.
    /// </summary>
    public SceneVector(CustomVector active, CustomVector follow)
    {
        activeZone = active;
        followZone = follow;
    }

    /// <summary>
    /// Keeps the zero zones from the field initializers, so empty reports true.
    /// </summary>
    public SceneVector()
    {
    }
}
