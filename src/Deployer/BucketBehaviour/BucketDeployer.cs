/*
 * Registers the red, green and blue bucket prefabs with the Deployer at start and offers helpers
 * that place a bucket of one colour facing R.
 */
using System.Collections.Generic;
using UnityEngine;
using static Directions;

public class BucketDeployer : MonoBehaviour
{
    public Deployer deployer;

    public GameObject red_Prefab, green_Prefab, blue_Prefab;

    // Start is called before the first frame update
    void Start()
    {
        // Each BucketSubType value is used as an integer index into this list, so position n must
        // hold the prefab for the subtype whose value is n. Index 0 is null.
        List<GameObject> bucketTypes = new List<GameObject>() { null, red_Prefab, green_Prefab, blue_Prefab };

        foreach (int i in System.Enum.GetValues(typeof(Types.BucketSubType))){ deployer.prefabList[(int)Types.CellType.Bucket].Add(bucketTypes[i]); }
    }

    internal void DeployRedBucket(Vector3Int pos) { DeployBucket(pos, red_Prefab, Types.BucketSubType.Red); }
    internal void DeployGreenBucket(Vector3Int pos) { DeployBucket(pos, green_Prefab, Types.BucketSubType.Green); }
    internal void DeployBlueBucket(Vector3Int pos) { DeployBucket(pos, blue_Prefab, Types.BucketSubType.Blue); }

    internal void DeployBucket(Vector3Int pos, GameObject prefab, Types.BucketSubType st)
    {
        // The subtype is passed as its integer value, and the direction is always R.
        deployer.DeployObject(pos, prefab, Types.CellType.Bucket, (int)st, DirectionType.R);
    }
}
