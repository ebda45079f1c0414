/*
 * Guards one gate collider of a cell and moves the pigments that pass through it. When a pigment
 * enters, the gate registers it with the cell (Entry or Both gates), marks itself occupied and
 * stops it. When the pigment leaves, the gate unregisters it (Exit or Both gates), frees itself
 * and re-arms. While a pigment stays, a handler chosen by the cell type ray-casts for the next
 * gate and, once that gate is free, gives the pigment a movement vector from
 * Directions.TargetDistanceFor. checkStay limits this to one decision per visit.
 */
using UnityEngine;

public class GateKeeper : MonoBehaviour
{
    /// <summary>
    /// Other gate keepers read this through TargetGateKeeper. It is false from a pigment's entry
    /// until its exit.
    /// </summary>
    public bool isFree = true;

    /// <summary>
    /// gateSwitcher is only read by a transporter's left gate with a branching subtype. It holds
    /// the next output to try, so successive pigments alternate between outputs.
    /// </summary>
    public Gates.GateType gateType, gateSwitcher = Gates.GateType.RGate_t;

    public Gates.GateSubType gateSubType;

    public Gates.GateFunction gateFunction;

    // Direction of parent cell
    public Directions.DirectionType cellDirection;

    /// <summary>
    /// Set in Start from the nearest CellAgent up the hierarchy. Every trigger handler dereferences
    /// it.
    /// </summary>
    public CellAgent cellAgent;

    /// <summary>
    /// Cleared once a non-zero vector is issued, so later stay callbacks don't redirect the
    /// pigment. The exit handler sets it again.
    /// </summary>
    public bool checkStay = true;

    // Start is called before the first frame update
    void Start()
    {
        this.cellAgent = this.transform.GetComponentInParent<CellAgent>();
    }

    /// <summary>
    /// When object enters an entry gate, object is added to the cell and stopped.
    /// </summary>
    /// <param name="collider"></param>
    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (gateFunction == Gates.GateFunction.Entry || gateFunction == Gates.GateFunction.Both)
        {
            // The stored object is the collider's parent, the same object that PigmentAgent moves
            // and that ResetCell destroys.
            cellAgent.AddObject(collider.transform.parent.gameObject);
        }
        isFree = false;
        // PigmentAgent moves by distance * speed * deltaTime, so a zero vector holds the pigment
        // in place until the stay handler sends it on.
        collider.transform.GetComponent<PigmentAgent>().SetDistance(Vector3.zero);
    }

    /// <summary>
    /// When object leaves an exit gate, object is removed from list.
    /// </summary>
    /// <param name="collider"></param>
    private void OnTriggerExit2D(Collider2D collider)
    {
        if (gateFunction == Gates.GateFunction.Exit || gateFunction == Gates.GateFunction.Both)
        {
            // Leaving an Entry-only gate keeps the pigment in the cell's list.
            cellAgent.RemoveObject(collider.transform.parent.gameObject);
        }
        isFree = true;
        checkStay = true;
    }

    private void OnTriggerStay2D(Collider2D collider)
    {
        if (checkStay)
        {
            Vector3 distance = Vector3.zero;
            if (cellAgent.cellType == Types.CellType.Transporter)
            {
                distance = HandleTransporter(collider);
            } else if (cellAgent.cellType == Types.CellType.Bucket)
            {
                distance = HandleBucket(collider);
            } else if (cellAgent.cellType == Types.CellType.Mixer)
            {
                distance = HandleMixer(collider);
            }


            // Zero means no free target was found. checkStay stays true and the search repeats on
            // the next stay callback while the pigment waits.
            if (distance != Vector3.zero)
            {
                checkStay = false;

                collider.transform.GetComponent<PigmentAgent>().SetDistance(distance);
            }
        }

    }

    private Vector3 HandleMixer(Collider2D collider)
    {
        // On G0 of L0 or L1, the pigment is recorded as a mixer operand and never forwarded from
        // here. On G0 of the right gate, it goes only to a free Entry gate closer than 0.7 units.
        // Any other sub-gate forwards it to any free gate the ray hits.
        GateKeeper targetedGateKeeper = TargetGateKeeper(gateType, collider);

        if (gateSubType == Gates.GateSubType.G0) {
            if (gateType == Gates.GateType.L0Gate_m || gateType == Gates.GateType.L1Gate_m)
            {
                cellAgent.AddPigmentToMixer(gateType, collider.transform.parent.gameObject);
            }

            if (gateType == Gates.GateType.RGate_m &&
                    targetedGateKeeper != null &&
                    Mathf.Abs(Vector3.Distance(this.transform.position, targetedGateKeeper.transform.position)) < 0.7f &&
                    targetedGateKeeper.gateFunction == Gates.GateFunction.Entry && targetedGateKeeper.isFree)
            {
                return Directions.TargetDistanceFor(gateType, cellDirection);
            }
        } else
        {
            if (targetedGateKeeper != null && targetedGateKeeper.isFree)
            {
                return Directions.TargetDistanceFor(gateType, cellDirection);
            }
        }
        return Vector3.zero;
    }

    private Vector3 HandleBucket(Collider2D collider)
    {
        // Same rules as the mixer's right gate: G0 needs a free Entry gate within 0.7 units, and
        // other sub-gates need any free gate.
        GateKeeper targetedGateKeeper = TargetGateKeeper(gateType, collider);

        if (gateSubType == Gates.GateSubType.G0)
        {

            if (targetedGateKeeper != null && Mathf.Abs(Vector3.Distance(this.transform.position, targetedGateKeeper.transform.position)) < 0.7f &&
                targetedGateKeeper.gateFunction == Gates.GateFunction.Entry && targetedGateKeeper.isFree)
            {
                return Directions.TargetDistanceFor(gateType, cellDirection);
            }
        }
        else
        {
            if (targetedGateKeeper != null && targetedGateKeeper.isFree)
            {
                return Directions.TargetDistanceFor(gateType, cellDirection);
            }
        }

        return Vector3.zero;
    }

    private Vector3 HandleTransporter(Collider2D collider)
    {
        // This first cast follows this gate's own direction. For the left gate's G0, it is
        // replaced below by a cast toward the chosen output.
        GateKeeper targetedGateKeeper = TargetGateKeeper(gateType, collider);

        // For L_TRB, starting from RGate_t, the outputs tried are R, then B, then T, then R again.
        // The switch advances even when the target is busy, so the next stay callback tries the
        // next output.
        if (gateSubType == Gates.GateSubType.G0)
        {

            if (gateType == Gates.GateType.LGate_t)
            {
                if (cellAgent.transporterSubType == Types.TransporterSubType.L_R)
                {
                    targetedGateKeeper = TargetGateKeeper(Gates.GateType.RGate_t, collider);
                    gateSwitcher = Gates.GateType.RGate_t;
                } else if (cellAgent.transporterSubType == Types.TransporterSubType.L_T)
                {
                    targetedGateKeeper = TargetGateKeeper(Gates.GateType.TGate_t, collider);
                    gateSwitcher = Gates.GateType.TGate_t;
                } else if (cellAgent.transporterSubType == Types.TransporterSubType.L_B)
                {
                    targetedGateKeeper = TargetGateKeeper(Gates.GateType.BGate_t, collider);
                    gateSwitcher = Gates.GateType.BGate_t;
                } else if (cellAgent.transporterSubType == Types.TransporterSubType.L_TR)
                {
                    targetedGateKeeper = TargetGateKeeper(gateSwitcher, collider);
                    if (gateSwitcher == Gates.GateType.RGate_t)
                    {
                        gateSwitcher = Gates.GateType.TGate_t;
                    } else
                    {
                        gateSwitcher = Gates.GateType.RGate_t;
                    }
                } else if (cellAgent.transporterSubType == Types.TransporterSubType.L_RB)
                {
                    targetedGateKeeper = TargetGateKeeper(gateSwitcher, collider);
                    if (gateSwitcher == Gates.GateType.RGate_t)
                    {
                        gateSwitcher = Gates.GateType.BGate_t;
                    }
                    else
                    {
                        gateSwitcher = Gates.GateType.RGate_t;
                    }
                } else if (cellAgent.transporterSubType == Types.TransporterSubType.L_TRB)
                {
                    targetedGateKeeper = TargetGateKeeper(gateSwitcher, collider);
                    if (gateSwitcher == Gates.GateType.RGate_t)
                    {
                        gateSwitcher = Gates.GateType.BGate_t;
                    }
                    else if (gateSwitcher == Gates.GateType.BGate_t)
                    {
                        gateSwitcher = Gates.GateType.TGate_t;
                    } else
                    {
                        gateSwitcher = Gates.GateType.RGate_t;
                    }
                }

                if (targetedGateKeeper != null && targetedGateKeeper.isFree)
                {
                    // The vector comes from the chosen output's gate type, not this gate's, so the
                    // pigment heads toward that output.
                    return Directions.TargetDistanceFor(targetedGateKeeper.gateType, cellDirection);
                }
                
            }
            else if (targetedGateKeeper != null && Mathf.Abs(Vector3.Distance(this.transform.position, targetedGateKeeper.transform.position)) < 0.7f &&
                targetedGateKeeper.gateFunction == Gates.GateFunction.Entry && targetedGateKeeper.isFree)
            {
                return Directions.TargetDistanceFor(gateType, cellDirection);
            }
        }
        else
        {
            // Sub-gates other than G0 forward to any free gate that the ray hits.
            if (targetedGateKeeper != null && targetedGateKeeper.isFree)
            {
                return Directions.TargetDistanceFor(gateType, cellDirection);
            }
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Traces the rendevous point which transports to it's target gate
    /// </summary>
    /// <param name="gate"></param>
    /// <param name="collider2D"></param>
    /// <returns></returns>
    public GateKeeper TargetGateKeeper(Gates.GateType gate, Collider2D collider2D)
    {
        // The ray starts 0.07 units along the target direction from this gate's position. Only
        // BoxCollider2D hits count, and any other collider gives null.
        Vector3 target = Directions.TargetDirectionFor(gate, cellDirection);
        Collider2D collider = RayCast(this.transform.position + target * 0.07f, target);
        if (collider != null)
        {
            if (collider.GetType() == typeof(BoxCollider2D))
            {
                // On a Storage hit, the pigment is sent along this gate's own direction right here
                // and null is returned. The caller then returns zero and leaves that movement in
                // place.
                if (collider.gameObject.name.Contains("Storage"))
                {
                    collider2D.transform.GetComponent<PigmentAgent>().SetDistance(Directions.TargetDistanceFor(gateType, cellDirection));
                    return null;
                }
                else
                {
                    return collider.transform.GetComponent<GateKeeper>();
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Creates a raycast to target a specific gate
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="dir"></param>
    /// <returns></returns>
    public Collider2D RayCast(Vector3 pos, Vector3 dir)
    {
        // No distance is given, so the ray has unlimited length and the first collider hit is
        // returned.
        RaycastHit2D hit = Physics2D.Raycast(pos, dir);

        if (hit.collider!= null)
        {
            return hit.collider;
        } else { return null; }
    }
}
