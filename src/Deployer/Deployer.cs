using System.Collections.Generic;
using UnityEngine;

public class Deployer : MonoBehaviour
{
    // Prefabs of each cell type, by sub type
    public List<List<GameObject>> prefabList = new List<List<GameObject>>() { new List<GameObject>(), new List<GameObject>(), new List<GameObject>() };

    /// <summary>
    /// Spawns a pigment of the color.
    /// </summary>
    public GameObject SpawnObject(Vector3 pos, GameObject prefab, Color color)
    {
        GameObject element = Instantiate(prefab, pos, Quaternion.identity);
        element.transform.GetComponentInChildren<SpriteRenderer>().color = color;
        return element;
    }

    /// <summary>
    /// Deploys a cell on the grid, facing the direction, and sets its type and sub type.
    /// </summary>
    public GameObject DeployObject(Vector3Int pos, GameObject prefab, Types.CellType type, int subType, Directions.DirectionType dir)
    {
        GameObject cell = Instantiate(prefab, pos, Quaternion.Euler(0, 0, (int)dir * 90));
        CellAgent agent = cell.transform.GetComponentInChildren<CellAgent>();
        agent.cellType = type;

        if (type == Types.CellType.Bucket)
        {
            ((BucketAgent)agent).bType = (Types.BucketSubType)subType;
        }
        else if (type == Types.CellType.Transporter)
        {
            ((TransporterAgent)agent).tType = (Types.TransporterSubType)subType;
        }
        else
        {
            ((MixerAgent)agent).mType = (Types.MixerSubType)subType;
        }
        return cell;
    }
}
