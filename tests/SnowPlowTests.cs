// The snow plough's blades and salt spreader, driven by the plough's debug controller.
using UnityEngine;
using VehicleDynamics;
using Xunit;

public class SnowPlowTests
{
    /// <summary>
    /// The plough's GameObject stays inactive while private fields are set through Machines.Set.
    /// Unity starts components added to an inactive object only when it is activated, so blades,
    /// turn limits and spreader settings are all in place first. Both blades share limits of ±30°
    /// and a top turn speed of 10.
    /// </summary>
    private static (SnowInputController controls, SnowPlow plough, Blade left, Blade right) Plough()
    {
        var go = new GameObject("SnowPlow");
        go.SetActive(false);
        var plough = go.AddComponent<SnowPlow>();
        Blade Side(string name, float correction)
        {
            var blade = new GameObject(name).AddComponent<Blade>();
            blade.transform.SetParent(go.transform, false);
            Machines.Set(blade, "turnLimits", new Vector2(-30f, 30f));
            Machines.Set(blade, "maxTurnSpeed", 10f);
            blade.Configure(correction, 0.5f, false);
            return blade;
        }
        // The two blades differ only in the first Configure argument: -1 on the left, 1 on the
        // right.
        var left = Side("LeftBlade", -1f);
        var right = Side("RightBlade", 1f);
        Machines.Set(plough, "leftBlade", left);
        Machines.Set(plough, "rightBlade", right);
        var spreader = (SaltSpreader)plough.SaltSpreader;
        Machines.Set(spreader, "maxSpread", 2f);
        Machines.Set(spreader, "maxSpreadInput", 1f);
        var controls = go.AddComponent<SnowInputController>();
        controls.leftBlade = new SnowInputController.BladeDebug();
        controls.rightBlade = new SnowInputController.BladeDebug();
        go.SetActive(true);
        return (controls, plough, left, right);
    }

    [Fact]
    public void TheBladesTurnWithinTheirLimitsAndTheSpreaderSpreadsWhileOn()
    {
        Simulation.Start();
        var (controls, plough, left, right) = Plough();
        var statusChanges = 0;
        plough.SaltSpreader.OnChangeSaltSpreaderStatus += () => statusChanges++;
        controls.snowHeight = 0.3f;
        controls.leftJostick = 1f;
        controls.rightJostick = -1f;
        controls.saltSpreadOn = true;
        controls.saltSpreadInput = 0.5f;
        // Opposite joystick inputs turn the blades by mirrored angles, and the controller's debug
        // copy shows the blade's own turn.
        EngineHost.RunFrames(50);

        Assert.InRange(left.Turn, 9.5f, 10f);
        Assert.Equal(-left.Turn, right.Turn, 4);
        Assert.Equal(left.Turn, controls.leftBlade.turn);
        Assert.Equal(0.3f, left.AffectedHeight, 4);
        // Affected area is expected to be 1.5 × cos(turn) × snow height; at a 10° turn that is 1.5
        // × 0.985 × 0.3 ≈ 0.443.
        Assert.Equal(1.5f * Mathf.Cos(left.Turn * Mathf.Deg2Rad) * 0.3f, left.AffectedArea, 4);
        // The expected rate of 1 equals the 0.5 input scaled by maxSpread 2 over maxSpreadInput 1.
        // Switching the spreader on fires the status event once.
        Assert.Equal(1f, controls.saltSpreadRate);
        Assert.InRange(controls.saltSpreadAccumulated, 0.9f, 1f);
        Assert.Equal(1, statusChanges);

        // After 200 more frames the left blade rests at the 30° limit with zero turn speed. The
        // two blades report their turn percentage from opposite ends, 0 and 1.
        EngineHost.RunFrames(200);
        Assert.Equal(30f, left.Turn);
        Assert.Equal(0f, left.TurnSpeed);
        Assert.Equal(0f, left.TurnPercentage);
        Assert.Equal(1f, right.TurnPercentage);

        // Switching off brings the rate back to 0 and fires the status event a second time.
        controls.saltSpreadOn = false;
        EngineHost.RunFrames(5);
        Assert.Equal(0f, controls.saltSpreadRate);
        Assert.Equal(2, statusChanges);
    }

    [Fact]
    public void TheLiftMovesWithItsInputFloatsDownAndHoldsOnAHydraulicFailure()
    {
        Simulation.Start();
        var (controls, plough, _, _) = Plough();
        controls.liftInput = 1f;
        EngineHost.RunFrames(50);
        float lift = plough.Lift;
        Assert.InRange(lift, 0.19f, 0.2f);
        // The controller's lift percentage is lift divided by 0.5; a lift of 0.2 reads as 0.4.
        Assert.Equal(lift / 0.5f, controls.liftPercentage, 4);

        // Under a hydraulic failure the lift holds its value exactly. Floating mode then drops it
        // to 0 within one frame.
        plough.SetHydraulicFailure(true);
        EngineHost.RunFrames(10);
        Assert.Equal(lift, plough.Lift);

        plough.SetFloatingMode(true);
        EngineHost.RunFrames(1);
        Assert.Equal(0f, plough.Lift);
        Assert.True(controls.isInFloatingMode);
    }
}
