// Water helpers: a detector reports the level of the water volume it is in, and none outside.
using IxdaRen.DynamicWaterSystem;
using UnityEngine;
using Xunit;

public class WaterDetectorTests
{
    /// <summary>
    /// Creates a volume tagged DynamicWater whose level the test expects to match its y position.
    /// It returns the box collider that is passed in the trigger messages.
    /// </summary>
    private static Collider NewLake(string name, float level)
    {
        var lake = new GameObject(name) { tag = "DynamicWater" };
        lake.transform.position = new Vector3(0, level, 0);
        var collider = lake.AddComponent<BoxCollider>();
        lake.AddComponent<DynamicWater>();
        return collider;
    }

    [Fact]
    public void TheLatestVolumeEnteredGivesTheLevelUntilItIsLeft()
    {
        Simulation.Start();
        var detector = new GameObject("Truck").AddComponent<BoxCollider>().gameObject.AddComponent<WaterDetector>();
        var lake = NewLake("Lake", 3);
        var pond = NewLake("Pond", 5);
        // Outside every volume the level is negative infinity.
        Assert.Equal(float.NegativeInfinity, detector.GetWaterLevel(Vector3.zero));

        detector.SendMessage("OnTriggerEnter", lake);
        // The two-coordinate overload must also give the level of the volume the detector is in.
        Assert.Equal(3, detector.GetWaterLevel(1, 2));
        // The pond is entered before the lake is left, so leaving the lake must not reset the
        // level, and the pond's 5 applies.
        detector.SendMessage("OnTriggerEnter", pond);
        detector.SendMessage("OnTriggerExit", lake);
        Assert.Equal(5, detector.GetWaterLevel(1, 0, 2));
        detector.SendMessage("OnTriggerExit", pond);
        Assert.Equal(float.NegativeInfinity, detector.GetWaterLevel(Vector3.zero));
    }
}
