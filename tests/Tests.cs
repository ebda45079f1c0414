/*
 * Tests of the stub-run factory, each rebuilt from empty with Factory.Build or Factory.BuildScene
 * and driven by Factory.Run in frames of 0.02 s, so a run of s seconds is s × 50 frames. JobTests
 * deploy cells and pigments and then check panel colours, gate states, positions and the camera
 * after a given time. RuleTests call the static Directions and Gates helpers directly, with no
 * scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's scene is shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    [Fact]
    public void BucketDeployerRegistersItsPrefabsAndDeploysAGreenBucket()
    {
        Factory.Build();
        Factory.bucketDeployer.DeployGreenBucket(new Vector3Int(2, 3));
        Factory.Run(0.02f);

        BucketDeployer buckets = Factory.bucketDeployer;
        // Index 0 of the bucket list is expected empty because BucketSubType.None is 0, with Red,
        // Green and Blue at 1, 2 and 3.
        Assert.Equal(new[] { null, buckets.red_Prefab, buckets.green_Prefab, buckets.blue_Prefab }, Factory.deployer.prefabList[(int)Types.CellType.Bucket]);
        BucketAgent bucket = GameObject.Find("GreenBucket").transform.GetComponentInChildren<BucketAgent>();
        Assert.Equal(Types.CellType.Bucket, bucket.cellType);
        Assert.Equal(Color.green, bucket.color);
        // The green bucket is expected at the grid point it was deployed to, (2, 3).
        Assert.Equal(new Vector3(2, 3), bucket.transform.position);
    }

    [Fact]
    public void BucketPigmentsReachAStorageAndColourItsPanelEveryThreeSeconds()
    {
        Factory.Build();
        Factory.bucketDeployer.DeployRedBucket(new Vector3Int(0, 0));
        Factory.Transporter(1, 0, Types.TransporterSubType.L_R);
        Factory.Storage(2, 0);
        Image panel = Factory.Panel("#FF0000");

        // Run(5) is 250 frames, enough for the first red pigment to reach the storage. Painting
        // the panel blue and running 3 s more checks that a later pigment turns it red again.
        Factory.Run(5);
        Assert.Equal(Color.red, panel.color);
        panel.color = Color.blue;
        Factory.Run(3);
        Assert.Equal(Color.red, panel.color);
    }

    [Fact]
    public void SplittingTransporterTakesTurnsAndSendsPigmentsTheFreeWay()
    {
        Factory.Build();
        Factory.bucketDeployer.DeployRedBucket(new Vector3Int(0, 0));
        Transform agent = Factory.Transporter(1, 0, Types.TransporterSubType.L_TR).transform.GetChild(0);
        Factory.Storage(1, 1);
        Factory.Run(0.02f);

        // Nothing takes pigments on the right: two wait there, then all go up
        GateKeeper up = agent.Find("TGate_t-G0").GetComponent<GateKeeper>(), right = agent.Find("RGate_t-G1").GetComponent<GateKeeper>();
        string route = "";
        // 900 frames is 18 s. A letter is added only in a frame where a gate goes from free to
        // taken, so each letter is one pigment arriving there.
        for (int frame = 0; frame < 900; frame++)
        {
            bool upFree = up.isFree, rightFree = right.isFree;
            Factory.Run(0.02f);
            route += (upFree && !up.isFree ? "T" : "") + (rightFree && !right.isFree ? "R" : "");
        }
        Assert.Equal("RTRTT", route);
    }

    [Fact]
    public void PigmentWaitsWhileTheGateAheadIsTaken()
    {
        Factory.Build();
        Factory.Transporter(1, 0, Types.TransporterSubType.L_R);
        // The first pigment is spawned at the transporter's centre. After 1 s a second one is
        // spawned at the same point, and after one more second it is expected to be held between x
        // 1.1 and 1.2, behind the first.
        Factory.deployer.SpawnObject(new Vector3(1, 0), Factory.pigment, Color.red);
        Factory.Run(1);
        GameObject behind = Factory.deployer.SpawnObject(new Vector3(1, 0), Factory.pigment, Color.red);
        Factory.Run(1);
        Assert.InRange(behind.transform.position.x, 1.1f, 1.2f);
    }

    [Fact]
    public void FactoryMixesRedAndGreenIntoAYellowPanel()
    {
        Factory.BuildScene();
        // Run(10) is 500 frames, long enough for both buckets to feed the Plus mixer and for its
        // output to reach the storage.
        Factory.Run(10);
        Assert.Equal(new Color(1, 1, 0), GameObject.Find("#FFFF00").GetComponent<Image>().color);
    }

    [Fact]
    public void MixerCombinesColoursByItsType()
    {
        // Channels stay within 0 and 255
        Color32 a = new Color32(220, 40, 0, 255), b = new Color32(60, 40, 60, 255);
        Assert.Equal("FF5B33 FF503C", Mix(Types.MixerSubType.Plus, a, a) + " " + Mix(Types.MixerSubType.Plus, a, b));
        Assert.Equal("A90000 A0003C", Mix(Types.MixerSubType.Minus, a, a) + " " + Mix(Types.MixerSubType.Minus, a, b));
        Assert.Equal("FF5000 FFA078", Mix(Types.MixerSubType.Multiply, a, a) + " " + Mix(Types.MixerSubType.Multiply, a, b));
        Assert.Equal("6E1400 8C281E", Mix(Types.MixerSubType.Divide, a, a) + " " + Mix(Types.MixerSubType.Divide, a, b));
    }

    static string Mix(Types.MixerSubType type, Color32 l0, Color32 l1)
    {
        Factory.Build();
        MixerAgent mixer = Factory.Mixer(0, 0, type);
        // The two pigments start at the G0 points that Gates.SubGatePos gives the mixer's L0 and
        // L1 gates: (-0.25, 0) and (-0.25, 1) for a mixer at the origin. Run(0.1f) then gives the
        // mixer 5 frames.
        Factory.deployer.SpawnObject(new Vector3(-0.25f, 0), Factory.pigment, l0);
        Factory.deployer.SpawnObject(new Vector3(-0.25f, 1), Factory.pigment, l1);
        Factory.Run(0.1f);
        return ColorUtility.ToHtmlStringRGB(mixer.color);
    }

    [Fact]
    public void StorageFadesOutAPigmentAndColoursNoOtherPanel()
    {
        Factory.Build();
        Factory.Storage(0, 0);
        Image red = Factory.Panel("#FF0000");
        GameObject pigment = Factory.deployer.SpawnObject(Vector3.zero, Factory.pigment, Color.blue);

        // After 0.2 s (10 frames) the pigment's alpha is expected to be partly faded. After 0.5 s
        // in all it has been destroyed, which the stub's Object == shows as equal to null.
        Factory.Run(0.2f);
        Assert.InRange(pigment.transform.GetComponentInChildren<SpriteRenderer>().color.a, 0.3f, 0.7f);
        Factory.Run(0.3f);
        Assert.True(pigment == null);
        // The red panel keeps its default, all-zero colour because a blue pigment was stored.
        Assert.Equal(default(Color), red.color);
    }

    [Fact]
    public void TurningACellEmptiesItAndTurnsItsGates()
    {
        Factory.Build();
        GameObject cell = Factory.Transporter(1, 0, Types.TransporterSubType.L_R);
        Factory.Storage(1, 1);
        Image panel = Factory.Panel("#FF0000");
        // x 0.55 is the cell's x of 1 plus -0.45, the G1 position of LGate_t, so the pigment
        // starts at the entry of the transporter.
        GameObject held = Factory.deployer.SpawnObject(new Vector3(0.55f, 0), Factory.pigment, Color.red);
        Factory.Run(0.2f);
        Assert.Contains(held, cell.transform.GetComponentInChildren<CellAgent>().containedObjects);

        // A 90° turn faces the cell T. The pigment it held is expected to be destroyed, and every
        // gate to report the new direction.
        cell.transform.localRotation = Quaternion.Euler(0, 0, 90);
        Factory.Run(0.04f);
        Assert.True(held == null);
        Assert.All(cell.transform.GetComponentsInChildren<GateKeeper>(), gate => Assert.Equal(Directions.DirectionType.T, gate.cellDirection));

        // Facing T, the transporter now sends a pigment up to the storage at (1, 1), so the red
        // panel turns red within 1.5 s.
        Factory.deployer.SpawnObject(new Vector3(1, 0), Factory.pigment, Color.red);
        Factory.Run(1.5f);
        Assert.Equal(Color.red, panel.color);
    }

    [Fact]
    public void CameraZoomsWithinItsLimitsAndPans()
    {
        Factory.Build();
        CameraManager manager = Factory.Camera();
        Camera camera = manager.GetComponent<Camera>();
        // Scroll(-1, 0.1f) is 5 frames and is expected to hit the upper size limit of 8. Scroll(1,
        // 0.2f) is 10 frames, down to the lower limit of 2.
        Factory.Scroll(-1, 0.1f);
        Assert.Equal(8, camera.orthographicSize);
        Factory.Scroll(1, 0.2f);
        Assert.Equal(2, camera.orthographicSize);

        camera.orthographic = false;
        Factory.Scroll(-1, 1);
        Assert.Equal(90, camera.fieldOfView);
        Factory.Scroll(1, 1.5f);
        Assert.Equal(30, camera.fieldOfView);

        camera.orthographic = true;
        // At size 2 the stub camera maps 2 × 2 / 600 world units to a pixel, so 150 pixels is 1
        // unit. Dragging left is expected to move the camera from x 2 right to x 3.
        Factory.Drag(new Vector3(400, 300), new Vector3(250, 300));
        Assert.Equal(3, camera.transform.position.x, 4);

        // Time.deltaTime is still 0.02 from the last frame, so the expected step is 0.02 split as
        // 0.866 along x and 0.5 back along z.
        manager.MoveCamera(new Vector3(1, 0, 0));
        Assert.Equal(3 + 0.02f * 0.866f, camera.transform.position.x, 4);
        Assert.Equal(-10 - 0.02f * 0.5f, camera.transform.position.z, 4);
    }
}

public class RuleTests
{
    [Fact]
    public void DirectionForAngleRoundsToTheNearestQuarterTurn()
    {
        // 359.99 / 90 rounds to 4, and 4 % 4 gives R. 450 / 90 = 5, and 5 % 4 gives T.
        Assert.Equal(Directions.DirectionType.R, Directions.GetDirectionForAngle(359.99f));
        Assert.Equal(Directions.DirectionType.T, Directions.GetDirectionForAngle(89.99f));
        Assert.Equal(Directions.DirectionType.L, Directions.GetDirectionForAngle(180.01f));
        Assert.Equal(Directions.DirectionType.B, Directions.GetDirectionForAngle(270));
        Assert.Equal(Directions.DirectionType.T, Directions.GetDirectionForAngle(450));
    }

    [Fact]
    public void TargetDirectionTurnsWithTheCell()
    {
        Vector3[] r = Enumerable.Range(0, 4).Select(d => Directions.TargetDirectionFor(Gates.GateType.RGate_t, (Directions.DirectionType)d)).ToArray();
        Assert.Equal(new[] { new Vector3(1, 0), new Vector3(0, 1), new Vector3(-1, 0), new Vector3(0, -1) }, r);
        Assert.Equal(new Vector3(0, 1), Directions.TargetDirectionFor(Gates.GateType.TGate_t, Directions.DirectionType.R));
        // BGate_t starts at (0, -1), and one quarter turn for T gives (1, 0).
        Assert.Equal(new Vector3(1, 0), Directions.TargetDirectionFor(Gates.GateType.BGate_t, Directions.DirectionType.T));
    }

    [Fact]
    public void SubGatesLetPigmentsInAtTheLeftAndOutAtTheRight()
    {
        Assert.Equal(Gates.GateFunction.Entry, Gates.SubGateFunction(Gates.GateType.LGate_t, Gates.GateSubType.G1));
        Assert.Equal(Gates.GateFunction.Both, Gates.SubGateFunction(Gates.GateType.L1Gate_m, Gates.GateSubType.G0));
        Assert.Equal(Gates.GateFunction.Both, Gates.SubGateFunction(Gates.GateType.TGate_t, Gates.GateSubType.G1));
        Assert.Equal(Gates.GateFunction.Exit, Gates.SubGateFunction(Gates.GateType.RGate_t, Gates.GateSubType.G0));
        Assert.Equal(Gates.GateFunction.Entry, Gates.SubGateFunction(Gates.GateType.RGate_b, Gates.GateSubType.G1));
        Assert.Equal(Gates.GateFunction.Exit, Gates.SubGateFunction(Gates.GateType.RGate_m, Gates.GateSubType.G0));
    }
}
