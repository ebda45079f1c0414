using UnityEngine;

/// <summary>
/// Gates of the cells. Each gate has two sub gates, G1 nearer the cell's centre for exits and farther for entries.
/// </summary>
public static class Gates
{
    // _t transporter, _b bucket, _m mixer
    public enum GateType { LGate_t, RGate_t, TGate_t, BGate_t, RGate_b, L0Gate_m, L1Gate_m, RGate_m }

    public enum GateSubType { G0, G1 }

    public enum GateFunction { Entry, Exit, Both }

    public static GateSubType[] GateSubTypes(GateType gate)
    {
        return new GateSubType[] { GateSubType.G0, GateSubType.G1 };
    }

    /// <summary>
    /// Entry gates take pigments into the cell, exit gates let them go.
    /// </summary>
    public static GateFunction SubGateFunction(GateType gate, GateSubType gateSubType)
    {
        switch (gate)
        {
            case GateType.LGate_t:
            case GateType.L0Gate_m:
            case GateType.L1Gate_m:
                return gateSubType == GateSubType.G1 ? GateFunction.Entry : GateFunction.Both;
            case GateType.RGate_b:
            case GateType.RGate_m:
                return gateSubType == GateSubType.G1 ? GateFunction.Entry : GateFunction.Exit;
            default:
                return gateSubType == GateSubType.G1 ? GateFunction.Both : GateFunction.Exit;
        }
    }

    /// <summary>
    /// Position of the sub gate in the unturned cell. The mixer's L1 gate is on the row above.
    /// </summary>
    public static Vector3 SubGatePos(GateType gate, GateSubType gateSubType)
    {
        bool g1 = gateSubType == GateSubType.G1;
        switch (gate)
        {
            case GateType.LGate_t:
                return new Vector3(g1 ? -0.45f : 0.0f, 0, 0);
            case GateType.L0Gate_m:
                return new Vector3(g1 ? -0.45f : -0.25f, 0, 0);
            case GateType.L1Gate_m:
                return new Vector3(g1 ? -0.45f : -0.25f, 1, 0);
            default:
                return Directions.TargetDirectionFor(gate, Directions.DirectionType.R) * (g1 ? 0.25f : 0.45f);
        }
    }

    public static Vector2 SubGateSize(GateType gate, GateSubType gateSubType)
    {
        return new Vector2(0.1f, 0.1f);
    }

    public static Vector2 SubGateOffset(GateType gate, GateSubType gateSubType)
    {
        return Vector2.zero;
    }
}
