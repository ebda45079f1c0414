/*
 * Spawns a pigment of a fixed colour at the bucket cell whenever the cell holds nothing and the
 * spawn timer has run out. Start picks the colour, calls InitAgent and then builds the output
 * gate, and Update re-reads the cell's rotation each frame before spawning.
 */
using UnityEngine;
using System.Collections.Generic;

public class BucketAgent : CellAgent
{
    public Types.BucketSubType bType;

    // Used to differentiate color type
    public Color color;

    // Start is called before the first frame update
    void Start()
    {
        // Any subtype other than Red or Green falls through to blue.
        if (bType == Types.BucketSubType.Red)
        {
            color = Color.red;
        } else if (bType == Types.BucketSubType.Green)
        {
            color = Color.green;
        } else
        {
            color = Color.blue;
        }
        // InitAgent must run before InitGate, because it sets the currentDirection that InitGate
        // copies into each GateKeeper.
        InitAgent();


        #region InitGates

        List<Gates.GateType> gates = new List<Gates.GateType>();
        gates.Add(Gates.GateType.RGate_b);

        foreach (Gates.GateType gate in gates)

            foreach (Gates.GateSubType gateSub in Gates.GateSubTypes(gate))
            {
                InitGate(gate, gateSub, Gates.SubGateFunction(gate, gateSub));
            }
        #endregion
    }


    // Update is called once per frame
    void Update()
    {

        if (!pause)
        {
            currentDirection = Directions.GetDirectionForAngle(this.transform.parent.localRotation.eulerAngles.z);
            Resetter();
            SpawnFromBucket();
        }
    }

    private void SpawnFromBucket()
    {
        elapsedTime += Time.deltaTime;

        // elapsedTime keeps growing while pigments are inside, so with spawnTimer 3.0 a new
        // pigment appears on the first empty frame after three seconds have passed.
        if (containedObjects.Count == 0 && elapsedTime > spawnTimer)
        {
            // FloorToInt rounds each coordinate down, e.g. (2.6, -0.4, 0) becomes (2, -1, 0).
            SpawnElement(Vector3Int.FloorToInt(spawnPos), color);
            elapsedTime = 0;
        }
    }

}
