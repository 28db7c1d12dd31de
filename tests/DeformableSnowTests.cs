// The snow plough on the deformable snow, in a product with deformable surfaces.
using System.Linq;
using Rewired;
using UnityEngine;
using VehicleDynamics;
using Xunit;

public class DeformableSnowTests
{
    [Fact]
    public void TheSnowPloughsBladeClearsTheSnowOfTheSurfacesTheCullingSpawnsAndLiftedLeavesIt()
    {
        // The rear-view service keeps its mirror cameras in a static list that only its scene's end
        // clears; an earlier test's scene was dropped, not ended.
        ((System.Collections.IList)typeof(TellaDor.Services.RearviewService).GetField("_rearviewCameras", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
        var sim = Simulation.Start(("Configuration_Exercise", "SnowClearing"), ("Product_Has_DeformableSurface", "1"));
        EngineHost.RunFrames(60);
        var plough = sim.Resolve<IVehicleService>().MainVehicle;
        var body = plough.Dynamics.VehicleTransform.Transform;
        Assert.Equal(new[] { "SnowSurface0", "SnowSurface1", "SnowSurface2", "SnowSurface3" }, Object.FindObjectsOfType<DeformableSurface>().Select(s => s.name).OrderBy(n => n));
        float Snow(float x, float z) => Physics.Raycast(new Vector3(x, 1f, z), Vector3.down, out RaycastHit hit, 2f, LayerMask.GetMask("Water"))
            ? hit.collider.GetComponent<DeformableSurface>().GetCollisionOffset(hit.point) : -1f;
        Assert.Equal(0.30f / 0.7f, Snow(0f, 12f), 3);

        sim.StartDriving();
        ReInput.SetAxis(26, 0.5f);
        EngineHost.RunFrames(400);
        float cleared = body.position.z - 4f;
        Assert.Equal(0f, Snow(0f, cleared));
        Assert.Equal(0f, Snow(1.5f, cleared));
        Assert.Equal(0.30f / 0.7f, Snow(3f, cleared), 3);
        Assert.Contains("[Legacy Culling] SnowSurface4 spawned", sim.Log);

        ReInput.SetAxis(650, 1f);
        EngineHost.RunFrames(150);
        float lifted = body.position.z - 4f;
        EngineHost.RunFrames(100);
        Assert.Equal(0.30f / 0.7f, Snow(0f, lifted + 10f), 3);
    }
}
