using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Curved paths for flying effects (hearts, hints, clues).
/// </summary>
public static class GetMovePath
{
    private const int PointCount = 10;

    /// <summary>
    /// Points of a curve from `from` to `to`, the start itself left out since DOPath starts from
    /// the current position. The curve bows out towards the upper left or upper right of the
    /// middle point, by a third of the distance (a sixth for LeftUpSmall) each way.
    /// </summary>
    public static List<Vector3> GetDiamondMovePath(Vector3 from, Vector3 to, ParticleMoveType moveType)
    {
        float distance = Vector3.Distance(from, to);
        float bend = moveType == ParticleMoveType.LeftUpSmall ? distance / 6f : distance / 3f;
        float side = moveType == ParticleMoveType.RightUp ? bend : -bend;
        Vector3 control = (from + to) / 2 + new Vector3(side, bend, 0);

        var path = new List<Vector3>();
        for (int i = 1; i <= PointCount; i++)
        {
            float t = (float)i / PointCount;
            float u = 1 - t;
            path.Add(from * (u * u) + control * (2 * u * t) + to * (t * t));
        }
        return path;
    }
}
