// Replay sample encoding and interpolation.
using System.Collections.Generic;
using System.IO;
using TellaDor.Services.Replay;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its samples by hand and checks them against the replay data types, with no
/// program running.
/// </summary>
public class ReplaySampleTests
{
    [Fact]
    public void RecordedTransformsAreReadBackIntoAnInterpolatedTimeline()
    {
        // Each sample goes out as its int frame key and then its own bytes. It is read back below
        // in the same order.
        var stream = new MemoryStream();
        var writer = new BinaryWriter(stream);
        var samples = new Dictionary<int, ReplayTransformData>
        {
            [0] = new ReplayTransformData(new Vector3(1, 0, 0), new Vector3(0, 10, 0)),
            [10] = new ReplayTransformData(new Vector3(3, 0, 0), new Vector3(0, 20, 0)),
            [20] = new ReplayTransformData(new Vector3(5, 0, 0), new Vector3(0, 350, 0)),
        };
        foreach (var sample in samples) { writer.Write(sample.Key); sample.Value.Write(writer); }
        // Each sample takes 4 bytes of key and 18 of transform data, so 3 × 22 = 66 bytes.
        Assert.Equal(3 * (4 + 18), stream.Length);

        var reader = new BinaryReader(new MemoryStream(stream.ToArray()));
        var collection = new ReplayDataCollection<ReplayTransformData>();
        for (int i = 0; i < 3; i++)
        {
            int index = reader.ReadInt32();
            var data = new ReplayTransformData();
            data.Read(reader);
            collection.Add(index, data);
        }
        // Finishing the timeline at frame 20 fills the frames between samples. Frame 5 is halfway
        // between frames 0 and 10, so x goes from 1 to 2 and the y angle from 10 to 15.
        collection.FinishTimeline(20);

        Assert.Equal(new Vector3(2, 0, 0), collection.Get(5).Position);
        Assert.Equal(15f, collection.Get(5).Rotation.y, 3);
        Assert.Equal(new Vector3(4, 0, 0), collection.Get(15).Position);
        // From 20 to 350 degrees the rotation takes the 30 degree way back through 0, so halfway
        // is 5, not 185.
        Assert.Equal(5f, collection.Get(15).Rotation.y, 3);
        // A frame that holds a sample gives that sample back unchanged.
        Assert.True(collection.Get(20).Equals(samples[20]));
        Assert.Equal(20, collection.GetLastValidIndex());
    }

    [Fact]
    public void InterpolationHoldsJumpsLongGapsAndTheOrigin()
    {
        var from = new ReplayTransformData(new Vector3(1, 0, 0), Vector3.zero);
        var near = new ReplayTransformData(new Vector3(9, 0, 0), Vector3.zero);
        var far = new ReplayTransformData(new Vector3(13, 0, 0), Vector3.zero);
        // A step of 8 units with a fourth argument of 10 is interpolated: halfway from 1 to 9 is
        // 5.
        Assert.Equal(new Vector3(5, 0, 0), ((ReplayTransformData)from.Interpolate(from, near, 0.5f, 10)).Position);
        // A step of 12 units is held at the first sample instead of being interpolated.
        Assert.Equal(from.Position, ((ReplayTransformData)from.Interpolate(from, far, 0.5f, 10)).Position);
        // With a fourth argument of 121 the first sample object itself is returned.
        Assert.Same(from, from.Interpolate(from, near, 0.5f, 121));
        var origin = new ReplayTransformData(Vector3.zero, Vector3.zero);
        // A first sample at the origin is held there rather than moved toward the second.
        Assert.Equal(Vector3.zero, ((ReplayTransformData)origin.Interpolate(origin, near, 0.5f, 10)).Position);

        Assert.Equal(3f, ((ReplayFloatData)new ReplayFloatData(2).Interpolate(new ReplayFloatData(2), new ReplayFloatData(4), 0.5f, 10)).Value);
        var step = new ReplayAnimationFloatData(2);
        // Animation float data steps: it returns its first sample instead of a value between 2 and
        // 4.
        Assert.Same(step, step.Interpolate(step, new ReplayAnimationFloatData(4), 0.5f, 10));
    }

    [Fact]
    public void ADynamicParticleSystemKeepsItsStartSpeedAndSizeThroughTheFile()
    {
        var system = new ReplayParticleSystemData(true, 2f, true, 0.5f, 3f, 0.25f, "Dust");
        var stream = new MemoryStream();
        // The dynamic system's start color, speed, size and material name go through one write and
        // one read.
        new ReplayMultipleParticleSystemsData(new List<ReplayParticleSystemData> { system }, true).Write(new BinaryWriter(stream));

        var reader = new BinaryReader(new MemoryStream(stream.ToArray()));
        var played = new ReplayMultipleParticleSystemsData(1);
        played.Read(reader);
        var read = played.ReplayParticleSystemsData[0];
        Assert.Equal((0.5f, 3f, 0.25f, "Dust"), (read.StartColor, read.StartSpeed, read.StartSize, read.MaterialName));
        // The reader ends exactly at the stream's end, so the read consumes every byte the write
        // produced.
        Assert.Equal(stream.Length, reader.BaseStream.Position);
    }

    [Fact]
    public void EventTimelineFillsFramesWithoutSamples()
    {
        var empty = new ReplayBoolData(false);
        var collection = new ReplayDataCollection<ReplayBoolData>();
        collection.Add(3, new ReplayBoolData(true));
        collection.Add(7, new ReplayBoolData(true));
        // Frames up to 9 that have no sample are filled with the given instance itself, not with
        // copies of it.
        collection.FinishTimelineEvents(9, empty);

        Assert.Same(empty, collection.Get(0));
        Assert.True(collection.Get(3).Status);
        Assert.True(collection.GetNextValid(3, out int next).Status);
        Assert.Equal(7, next);
        // Past the last sample there is no next one, so the result is null and the index is -1.
        Assert.Null(collection.GetNextValid(7, out next));
        Assert.Equal(-1, next);
        // Frame 10 lies beyond the timeline finished at 9.
        Assert.False(collection.TryGet(10, out _));
    }
}
