using UnityEngine;

/// <summary>
/// Directions a cell faces, and the ways pigments travel through its gates.
/// </summary>
public static class Directions
{
    // Direction of the cell for z = 0, 90, 180 and 270
    public enum DirectionType { R, T, L, B }

    // Pigment speed in units per second
    private const float speed = 1.0f;

    /// <summary>
    /// Direction for a z rotation, rounded to the nearest quarter turn.
    /// </summary>
    /// <param name="angle">z rotation in degrees</param>
    public static DirectionType GetDirectionForAngle(float angle)
    {
        // Rounds to whole quarter turns, then wraps: 359.99 gives 4 quarters, so R; 450 gives 5 %
        // 4 = 1, so T.
        return (DirectionType)(Mathf.RoundToInt(angle / 90.0f) % 4);
    }

    /// <summary>
    /// The way a pigment travels through the gate of a cell facing the direction.
    /// </summary>
    /// <param name="gate"></param>
    /// <param name="direction"></param>
    public static Vector3 TargetDirectionFor(Gates.GateType gate, DirectionType direction)
    {
        // Every gate but TGate_t and BGate_t sends pigments along +x before the turn.
        Vector3 target = new Vector3(1, 0, 0);
        if (gate == Gates.GateType.TGate_t)
        {
            target = new Vector3(0, 1, 0);
        }
        else if (gate == Gates.GateType.BGate_t)
        {
            target = new Vector3(0, -1, 0);
        }

        // Exact quarter turns
        for (int i = 0; i < (int)direction; i++)
        {
            // Each pass turns a quarter counterclockwise: (1, 0) becomes (0, 1), then (-1, 0),
            // then (0, -1).
            target = new Vector3(-target.y, target.x, 0);
        }
        return target;
    }

    /// <summary>
    /// The distance a pigment moves per second through the gate of a cell facing the direction.
    /// </summary>
    public static Vector3 TargetDistanceFor(Gates.GateType gate, DirectionType direction)
    {
        return TargetDirectionFor(gate, direction) * speed;
    }
}
