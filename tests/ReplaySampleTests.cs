// notes/services2.md J23 (replay sample encoding and interpolation).
using System.Collections.Generic;
using System.IO;
using TellaDor.Services.Replay;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;
using Xunit;
using static TellaDor.Services.EnvironmentService.EnvironmentParams;

public class ReplaySampleTests
{
    private static byte[] Bytes(ReplayBaseData data)
    {
        var stream = new MemoryStream();
        data.Write(new BinaryWriter(stream));
        return stream.ToArray();
    }

    private static T Read<T>(byte[] bytes) where T : ReplayBaseData, new()
    {
        var data = new T();
        data.Read(new BinaryReader(new MemoryStream(bytes)));
        return data;
    }

    [Fact]
    public void RecordedTransformsAreReadBackIntoAnInterpolatedTimeline()
    {
        var stream = new MemoryStream();
        var writer = new BinaryWriter(stream);
        var samples = new Dictionary<int, ReplayTransformData>
        {
            [0] = new ReplayTransformData(new Vector3(1, 0, 0), new Vector3(0, 10, 0)),
            [10] = new ReplayTransformData(new Vector3(3, 0, 0), new Vector3(0, 20, 0)),
            [20] = new ReplayTransformData(new Vector3(5, 0, 0), new Vector3(0, 350, 0)),
        };
        foreach (var sample in samples) { writer.Write(sample.Key); sample.Value.Write(writer); }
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
        collection.FinishTimeline(20);

        Assert.Equal(new Vector3(2, 0, 0), collection.Get(5).Position);
        Assert.Equal(15f, collection.Get(5).Rotation.y, 3);
        Assert.Equal(new Vector3(4, 0, 0), collection.Get(15).Position);
        Assert.Equal(5f, collection.Get(15).Rotation.y, 3);
        Assert.True(collection.Get(20).Equals(samples[20]));
        Assert.Equal(20, collection.GetLastValidIndex());
    }

    [Fact]
    public void InterpolationHoldsJumpsLongGapsAndTheOrigin()
    {
        var from = new ReplayTransformData(new Vector3(1, 0, 0), Vector3.zero);
        var near = new ReplayTransformData(new Vector3(9, 0, 0), Vector3.zero);
        var far = new ReplayTransformData(new Vector3(13, 0, 0), Vector3.zero);
        Assert.Equal(new Vector3(5, 0, 0), ((ReplayTransformData)from.Interpolate(from, near, 0.5f, 10)).Position);
        Assert.Equal(from.Position, ((ReplayTransformData)from.Interpolate(from, far, 0.5f, 10)).Position);
        Assert.Same(from, from.Interpolate(from, near, 0.5f, 121));
        var origin = new ReplayTransformData(Vector3.zero, Vector3.zero);
        Assert.Equal(Vector3.zero, ((ReplayTransformData)origin.Interpolate(origin, near, 0.5f, 10)).Position);

        Assert.Equal(3f, ((ReplayFloatData)new ReplayFloatData(2).Interpolate(new ReplayFloatData(2), new ReplayFloatData(4), 0.5f, 10)).Value);
        var step = new ReplayAnimationFloatData(2);
        Assert.Same(step, step.Interpolate(step, new ReplayAnimationFloatData(4), 0.5f, 10));
    }

    [Fact]
    public void SamplesKeepTheirByteLayouts()
    {
        var transform = Read<ReplayTransformData>(Bytes(new ReplayTransformData(new Vector3(1.5f, 2, 3), new Vector3(10.456f, -90, 0))));
        Assert.Equal(10.45f, transform.Rotation.x, 3);
        Assert.Equal(270f, transform.Rotation.y, 3);

        Assert.Equal(8, Bytes(new ReplayRotationData(Quaternion.identity)).Length);
        var light = new ReplayTrafficLightData(TSTrafficLight.LightType.Red, 12, 30, 90);
        Assert.Equal(8, Bytes(light).Length);
        Assert.Equal(30, Read<ReplayTrafficLightData>(Bytes(light)).CurrentTime);

        var color = new ReplayColorData(new Color(0.1f, 0.2f, 0.3f, 1f));
        Assert.Equal(16, Bytes(color).Length);
        Assert.True(Read<ReplayColorData>(Bytes(color)).Equals(color));

        var stream = new MemoryStream();
        var writer = new BinaryWriter(stream);
        foreach (short value in new short[] { (short)TDaytime.NIGHT, (short)TWeather.RAINY, (short)TIntensity.HIGH, (short)TIntensity.LOW, 2, 2 }) writer.Write(value);
        writer.Write((short)TModifier.FOG); writer.Write(true);
        writer.Write((short)TModifier.OIL); writer.Write(false);
        var environment = Read<ReplayEnvironmentData>(stream.ToArray());
        Assert.Equal(TWeather.RAINY, environment.Weather);
        Assert.True(environment.CurrentModifierEventsState[TModifier.FOG]);
        Assert.Equal(stream.ToArray(), Bytes(environment));
        Assert.True(new ReplayEnvironmentData(environment).Equals(environment));
    }

    [Fact]
    public void EventTimelineFillsFramesWithoutSamples()
    {
        var empty = new ReplayBoolData(false);
        var collection = new ReplayDataCollection<ReplayBoolData>();
        collection.Add(3, new ReplayBoolData(true));
        collection.Add(7, new ReplayBoolData(true));
        collection.FinishTimelineEvents(9, empty);

        Assert.Same(empty, collection.Get(0));
        Assert.True(collection.Get(3).Status);
        Assert.True(collection.GetNextValid(3, out int next).Status);
        Assert.Equal(7, next);
        Assert.Null(collection.GetNextValid(7, out next));
        Assert.Equal(-1, next);
        Assert.False(collection.TryGet(10, out _));
    }
}
