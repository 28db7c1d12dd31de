// The cockpit controls follow the driver's input.
using Rewired;
using UnityEngine;
using Xunit;

public class CockpitHandleTests
{
    [Fact]
    public void TheSteeringAxisTurnsTheCockpitWheelWithinItsRange()
    {
        Simulation.Start();
        var wheel = GameObject.Find("SteeringWheel").transform;

        // Axis 28 at 0.9 turns the wheel to 330 degrees and at 0 it rests at 180. At -2, outside
        // the axis range, it stops at 30, so both readings lie 150 degrees from centre. The
        // tolerance is two decimal places.
        ReInput.SetAxis(28, 0.9f);
        EngineHost.RunFrame();
        Assert.Equal(330f, wheel.localEulerAngles.z, 2);

        ReInput.SetAxis(28, 0f);
        EngineHost.RunFrame();
        Assert.Equal(180f, wheel.localEulerAngles.z, 2);

        ReInput.SetAxis(28, -2f);
        EngineHost.RunFrame();
        Assert.Equal(30f, wheel.localEulerAngles.z, 2);
    }
}
