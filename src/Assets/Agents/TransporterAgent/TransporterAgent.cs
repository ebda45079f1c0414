/*
 * Builds a transporter cell with one left input gate and, depending on tType, one to three
 * outputs. Start creates the gates and then copies tType into transporterSubType, which
 * GateKeeper.HandleTransporter reads to choose an output. Update only re-reads the rotation and
 * resets the cell when it changes, while the gate keepers move the pigments.
 */
using System.Collections.Generic;
using UnityEngine;

public class TransporterAgent : CellAgent
{
    public Types.TransporterSubType tType;

    // Start is called before the first frame update
    void Start()
    {
        InitAgent();

        #region InitGates

        List<Gates.GateType> gates = new List<Gates.GateType>();

        // These checks are independent. A subtype that matches none leaves the list empty, so no
        // gates are created.
        if (tType == Types.TransporterSubType.L_R)
        {
            gates = new List<Gates.GateType>() { Gates.GateType.LGate_t, Gates.GateType.RGate_t };
        }

        if (tType == Types.TransporterSubType.L_T)
        {
            gates = new List<Gates.GateType>() { Gates.GateType.LGate_t, Gates.GateType.TGate_t };
        }

        if (tType == Types.TransporterSubType.L_B)
        {
            gates = new List<Gates.GateType>() { Gates.GateType.LGate_t, Gates.GateType.BGate_t };
        }

        if (tType == Types.TransporterSubType.L_TR)
        {
            gates = new List<Gates.GateType>() { Gates.GateType.LGate_t, Gates.GateType.TGate_t, Gates.GateType.RGate_t };
        }

        if (tType == Types.TransporterSubType.L_RB)
        {
            gates = new List<Gates.GateType>() { Gates.GateType.LGate_t, Gates.GateType.RGate_t, Gates.GateType.BGate_t };
        }

        if (tType == Types.TransporterSubType.L_TRB)
        {
            gates = new List<Gates.GateType>() { Gates.GateType.LGate_t, Gates.GateType.TGate_t, Gates.GateType.RGate_t, Gates.GateType.BGate_t };
        }

        foreach (Gates.GateType gate in gates)

            foreach (Gates.GateSubType gateSub in Gates.GateSubTypes(gate))
            {
                InitGate(gate, gateSub, Gates.SubGateFunction(gate, gateSub));
            }
        #endregion

        transporterSubType = tType;
    }

    // Update is called once per frame
    void Update()
    {
        if (!pause)
        {
            // When the rotation differs from pastDirection, Resetter destroys the contained
            // pigments and updates every gate keeper's cellDirection.
            currentDirection = Directions.GetDirectionForAngle(this.transform.parent.localRotation.eulerAngles.z);
            Resetter();
        }
    }
}
