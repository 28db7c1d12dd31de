// VR: the global VR service and its cockpit calibration, and the Leap fingertip interaction manager.
using System.IO;
using System.Linq;
using TellaDor.Services.VR;
using UnityEngine;
using UnityEngine.XR;
using Xunit;

public class VRTests
{
    [Fact]
    public void TheVRServiceReadsTheCalibrationOfTheExerciseVehicle()
    {
        // Configuring VR off still resolves the full GlobalVRService, ready at once, but XR stays
        // disabled and IsVR is false.
        var sim = Simulation.Start(("Configuration_Uses_VR", "0"));
        var vr = Assert.IsType<GlobalVRService>(sim.Resolve<IGlobalVRService>());
        Assert.True(vr.IsServiceReady);
        Assert.False(XRSettings.enabled);
        Assert.False(vr.IsVR());

        // The calibration file is named after the vehicle passed to LoadCalibration, followed by
        // _calibration.vrc, under Temp beside the data path. The directory is created in case it
        // is absent.
        var file = Application.dataPath + "/../Temp/TRUCK_calibration.vrc";
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        // Each line holds seven semicolon-separated fields: a piece number, three position values
        // and three rotation values. The line starting 0 gives the Wheel position 1.5, 2, 3, and
        // the one starting 5 gives PedalLevers the rotation 0, 90, 0.
        File.WriteAllLines(file, new[] { "0;1.5;2;3;10;20;30", "5;0;1;0;0;90;0" });
        try
        {
            vr.LoadCalibration("TRUCK");
            Assert.Equal(new Vector3(1.5f, 2, 3), vr.GetCalibratedPosition(CalibrableObject.CalibrablePiece.Wheel));
            Assert.Equal(new Vector3(0, 90, 0), vr.GetCalibratedRotation(CalibrableObject.CalibrablePiece.PedalLevers));
            // A piece with no line in the file reads as INVALID_POSITION.
            Assert.Equal(CalibrableObject.INVALID_POSITION, vr.GetCalibratedPosition(CalibrableObject.CalibrablePiece.Seat));

            // The shared calibration file is absent: loading it clears what the vehicle's gave.
            vr.LoadCalibration();
            Assert.Equal(CalibrableObject.INVALID_POSITION, vr.GetCalibratedPosition(CalibrableObject.CalibrablePiece.Wheel));
        }
        finally
        {
            // The file is deleted even when an assertion fails, so it cannot feed a later run.
            File.Delete(file);
        }
    }

    [Fact]
    public void AStationWithoutAVRSettingRunsTheDummyVRService()
    {
        var sim = Simulation.Start();
        // Without the setting the container resolves the dummy service, which reports no VR and a
        // zero position for any piece.
        var vr = Assert.IsType<DummyGlobalVRService>(sim.Resolve<IGlobalVRService>());
        Assert.False(vr.IsVR());
        Assert.Equal(Vector3.zero, vr.GetCalibratedPosition(CalibrableObject.CalibrablePiece.Wheel));
    }

    /// <summary>
    /// This minimal interactable ignores every event and always reports NORMAL, which is enough for
    /// the factory to build a manager around it.
    /// </summary>
    private class Interactable : IVRLeapInteractable
    {
        public void OnClick() { }
        public void OnHover() { }
        public void OnNormal() { }
        public Status CurrentStatus() => Status.NORMAL;
    }

    [Fact]
    public void TheLeapInstallerMakesTheInteractionManagerThatDrawsTheFingertipRay()
    {
        var sim = Simulation.Start(("Configuration_Uses_LeapMotion", "1"));
        var factory = sim.Resolve<VRUILeapInteractionManager.VRUILeapInteractionManagerFactory>();
        // The factory builds the manager around the given interactables. Its LineRenderer is 0.003
        // wide at both ends.
        var manager = factory.Create(new IVRLeapInteractable[] { new Interactable() });

        var line = manager.GetComponent<LineRenderer>();
        Assert.Equal(0.003f, line.startWidth);
        Assert.Equal(0.003f, line.endWidth);
        // Without a headset there is no fingertip to cast from.
        Assert.Contains(sim.Log, l => l.StartsWith("Check if the application is actually in VR mode"));
    }

    [Fact]
    public void WithoutLeapTheInteractionManagerFactoryIsNotBound()
    {
        var sim = Simulation.Start(("Configuration_Uses_LeapMotion", "0"));
        // With Leap off the installer binds no factory at all.
        Assert.False(sim.Container.HasBinding<VRUILeapInteractionManager.VRUILeapInteractionManagerFactory>());
    }
}
