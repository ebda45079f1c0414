using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds what Unity's assets and scene would hold: the prefabs, the Deployer and the factory scene.
/// </summary>
public static class Factory
{
    public static GameObject pigment, transporter, mixer;
    public static Deployer deployer;
    public static BucketDeployer bucketDeployer;

    /// <summary>
    /// Empties the scene and builds the prefabs, "Deployer" with its Deployer and a BucketDeployer.
    /// </summary>
    public static void Build()
    {
        Scene.Clear();
        pigment = Prefab("Pigment", out GameObject body);
        body.AddComponent<SpriteRenderer>();
        body.AddComponent<PigmentAgent>();
        BoxCollider2D box = body.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(0.1f, 0.1f);

        transporter = Cell<TransporterAgent>("Transporter");
        mixer = Cell<MixerAgent>("Mixer");

        GameObject deployerObject = new GameObject("Deployer");
        deployer = deployerObject.AddComponent<Deployer>();
        bucketDeployer = deployerObject.AddComponent<BucketDeployer>();
        bucketDeployer.deployer = deployer;
        bucketDeployer.red_Prefab = Cell<BucketAgent>("RedBucket");
        bucketDeployer.green_Prefab = Cell<BucketAgent>("GreenBucket");
        bucketDeployer.blue_Prefab = Cell<BucketAgent>("BlueBucket");
    }

    // An inactive root with one child
    static GameObject Prefab(string name, out GameObject child)
    {
        GameObject root = new GameObject(name);
        root.SetActive(false);
        child = new GameObject(name + "Agent");
        child.transform.parent = root.transform;
        return root;
    }

    static GameObject Cell<T>(string name) where T : CellAgent, new()
    {
        GameObject root = Prefab(name, out GameObject child);
        child.AddComponent<T>().pigment = pigment;
        return root;
    }

    public static GameObject Transporter(int x, int y, Types.TransporterSubType type)
    {
        return deployer.DeployObject(new Vector3Int(x, y), transporter, Types.CellType.Transporter, (int)type, Directions.DirectionType.R);
    }

    public static MixerAgent Mixer(int x, int y, Types.MixerSubType type)
    {
        return deployer.DeployObject(new Vector3Int(x, y), mixer, Types.CellType.Mixer, (int)type, Directions.DirectionType.R).transform.GetComponentInChildren<MixerAgent>();
    }

    public static void Storage(int x, int y)
    {
        GameObject storage = new GameObject("Storage");
        storage.transform.position = new Vector3(x, y);
        storage.AddComponent<BoxCollider2D>();
        storage.AddComponent<StorageAgent>();
    }

    public static Image Panel(string hexColor)
    {
        return new GameObject(hexColor).AddComponent<Image>();
    }

    /// <summary>
    /// The factory: red and green buckets feed a Plus mixer, whose yellow goes on to a storage and colours panel #FFFF00.
    /// </summary>
    public static void BuildScene()
    {
        Build();
        bucketDeployer.DeployRedBucket(new Vector3Int(0, 0));
        bucketDeployer.DeployGreenBucket(new Vector3Int(0, 1));
        Transporter(1, 0, Types.TransporterSubType.L_R);
        Transporter(1, 1, Types.TransporterSubType.L_R);
        Mixer(2, 0, Types.MixerSubType.Plus);
        Transporter(3, 0, Types.TransporterSubType.L_R);
        Storage(4, 0);
        Panel("#FFFF00");
    }

    /// <summary>
    /// An orthographic camera with zoom limits 2 to 8 (field of view 30 to 90).
    /// </summary>
    public static CameraManager Camera()
    {
        GameObject cameraObject = new GameObject("Main Camera");
        cameraObject.transform.position = new Vector3(2, 0, -10);
        cameraObject.AddComponent<Camera>().orthographic = true;
        CameraManager manager = cameraObject.AddComponent<CameraManager>();
        manager.zoomSpeed = 1;
        manager.movementSpeed = 1;
        manager.orthographicSizeMin = 2;
        manager.orthographicSizeMax = 8;
        manager.fovMin = 30;
        manager.fovMax = 90;
        return manager;
    }

    /// <summary>
    /// Runs frames of 1/50 s for the given seconds.
    /// </summary>
    public static void Run(float seconds)
    {
        for (int frame = 0; frame < Mathf.RoundToInt(seconds * 50); frame++)
        {
            Scene.Step(0.02f);
        }
    }

    /// <summary>
    /// Turns the scroll wheel for the given seconds.
    /// </summary>
    public static void Scroll(float axis, float seconds)
    {
        Input.axes["Mouse ScrollWheel"] = axis;
        Run(seconds);
        Input.axes["Mouse ScrollWheel"] = 0;
    }

    /// <summary>
    /// Drags with the middle button from one screen point to another.
    /// </summary>
    public static void Drag(Vector3 from, Vector3 to)
    {
        Input.mousePosition = from;
        Input.mouseButtons[2] = true;
        Run(0.02f);
        Input.mousePosition = to;
        Run(0.1f);
        Input.mouseButtons[2] = false;
        Run(0.02f);
    }
}
