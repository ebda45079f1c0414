using System.Collections.Generic;
using UnityEngine;
using Unity;

/// <summary>
/// Base for all cell types: tracks the pigments inside the cell, builds gate triggers and clears
/// the cell when its rotation changes.
/// </summary>
public class CellAgent : MonoBehaviour
{

    // Contains GameObject of all items which collide with cell
    public List<GameObject> containedObjects;

    // The direction of the cell
    public Directions.DirectionType currentDirection, pastDirection;

    // Deployer
    public Deployer deployer;

    // Used to stop logic during cell direction swtich
    public bool pause;

    // Pigment prefab
    public GameObject pigment;

    // Spawn position
    public Vector3 spawnPos;

    // Spawn Timer
    public float spawnTimer, elapsedTime;

    // Type of cell
    public Types.CellType cellType;

    // Containiners of Mixer pigments
    public GameObject l0Obj, l1Obj;

    public Types.TransporterSubType transporterSubType;

    /// <summary>
    /// The PigmentAgent must sit on the first child of the spawned object, so the pigment prefab's
    /// child order matters.
    /// </summary>
    protected void SpawnElement(Vector3 pos, Color color)
    {
        GameObject element = deployer.SpawnObject(pos, pigment, color);
        element.transform.GetChild(0).GetComponent<PigmentAgent>().SetDistance(Directions.TargetDistanceFor(Gates.GateType.RGate_b, currentDirection));
    }

    /// <summary>
    /// Runs only once per rotation change, because pastDirection is updated last; pigments are
    /// cleared and every gate receives the new direction.
    /// </summary>
    protected void Resetter()
    {
        if (currentDirection != pastDirection)
        {
            pause = true;
            ResetCell();
            GateKeeper[] gateKeepers = this.GetComponentsInChildren<GateKeeper>();
            foreach (GateKeeper gateKeeper in gateKeepers)
            {
                gateKeeper.cellDirection = currentDirection;
            }

            pastDirection = currentDirection;
            pause = false;
        }
    }

    /// <summary>
    /// Resets the cell. Deletes all current pigments inside the cell.
    /// </summary>
    public void ResetCell()
    {
        if (containedObjects.Count > 0)
        {
            // Work on a copy so the shared list is already empty when the objects go away; later
            // RemoveObject calls then find nothing.
            List<GameObject> containers = new List<GameObject>(containedObjects);
            containedObjects.Clear();
            foreach (GameObject toDestroy in containers)
            {
                Destroy(toDestroy);
            }
        }
    }

    /// <summary>
    /// Adds the object to the list of contained objects
    /// </summary>
    /// <param name="obj">Object to add</param>
    public void AddObject(GameObject obj)
    {
        containedObjects.Add(obj);
    }
    /// <summary>
    /// Removes the object from the list of contained objects.
    /// </summary>
    /// <param name="obj">Object to remove</param>
    public void RemoveObject(GameObject obj)
    {
        // Removing an object that is not in the list does nothing.
        if (containedObjects.Contains(obj))
        {
            containedObjects.Remove(obj);
        }
    }

    public void AddPigmentToMixer(Gates.GateType gateType, GameObject obj)
    {
        // Any gate other than L0Gate_m writes l1Obj; a second pigment on the same gate replaces
        // the earlier reference.
        if (gateType == Gates.GateType.L0Gate_m)
            l0Obj = obj;
        else
            l1Obj = obj;
    }

    /// <summary>
    /// Used to init gates and it's attributes.
    /// </summary>
    /// <param name="gateType"></param>
    /// <param name="gateFunction"></param>
    public void InitGate(Gates.GateType gateType, Gates.GateSubType gateSubType, Gates.GateFunction gateFunction)
    {
        // The "<gateType>-<subType>" name is what MixerAgent looks up with transform.Find, so the
        // format must stay in step.
        GameObject gObj = new GameObject(gateType.ToString() + "-" + gateSubType.ToString());

        gObj.transform.parent = this.transform;
        gObj.transform.localPosition = Gates.SubGatePos(gateType, gateSubType);

        Rigidbody2D rigidbody = gObj.AddComponent<Rigidbody2D>();
        // Kinematic and never sleeping, so trigger stay callbacks keep firing while a pigment
        // rests in the gate.
        rigidbody.isKinematic = true;
        rigidbody.sleepMode = RigidbodySleepMode2D.NeverSleep;
        rigidbody.collisionDetectionMode = CollisionDetectionMode2D.Discrete;

        BoxCollider2D collider = gObj.AddComponent<BoxCollider2D>();
        collider.size = Gates.SubGateSize(gateType, gateSubType);
        collider.offset = Gates.SubGateOffset(gateType, gateSubType);

        GateKeeper gateKeeper = gObj.AddComponent<GateKeeper>();
        gateKeeper.gateType = gateType;
        gateKeeper.gateSubType = gateSubType;
        gateKeeper.gateFunction = gateFunction;
        // The gate starts with the cell's current direction; later changes arrive through
        // Resetter.
        gateKeeper.cellDirection = currentDirection;
    }

    /// <summary>
    /// Sets lists, pauses and direction to neutral.
    /// </summary>
    public void InitAgent()
    {
        spawnPos = this.transform.position;
        containedObjects = new List<GameObject>();
        // Direction comes from the parent's z rotation, so every cell needs a parent transform.
        currentDirection = Directions.GetDirectionForAngle(this.transform.parent.localRotation.eulerAngles.z);
        pastDirection = currentDirection;

        // The scene must contain a GameObject named "Deployer" carrying a Deployer component.
        deployer = GameObject.Find("Deployer").GetComponent<Deployer>();
        pause = false;

        elapsedTime = 0;
        spawnTimer = 3.0f;
    }
}
