// Particle settlements: the server compresses their transforms into byte deltas and a rolling window of full positions, the client rebuilds them.
using System.Linq;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using UnityEngine;
using Xunit;
using static TransformDataCompressor;

/// <summary>
/// Feeds particle transforms to a server compressor and checks what it sends and what a client
/// compressor rebuilds from it. Each update is split into byte deltas and a set of full positions,
/// and the client applies both with the server's time stamp. A particle missing from one update
/// turns Schrodinger and from a second one Dead, and the client leaves slots it never received
/// Dead.
/// </summary>
public class TransformCompressionTests
{
    /// <summary>
    /// Particle i has id i, position (x + i, 2, -i), a yaw of 2i degrees and scale 0.25.
    /// </summary>
    private static RawTransformData[] Particles(int count, float x) =>
        Enumerable.Range(0, count).Select(i => new RawTransformData { Id = (short)i, position = new Vector3(x + i, 2, -i), rotation = Quaternion.Euler(0, i * 2, 0), scale = 0.25f }).ToArray();

    [Fact]
    public void TheClientRebuildsTheServerParticlesFromTheMessages()
    {
        var sim = Simulation.Start();
        var server = new TransformDataCompressor(5f, 64, 10f, 1f, false);
        var client = new TransformDataCompressor(5f, 64, 10f, 1f, false);
        var renderer = new GameObject("Settlement").AddComponent<ParticleDataRenderer>();
        renderer.Init(client, new Mesh(), new Material((Shader)null), 64, 0.2f, false);
        float x = 0;
        for (int step = 0; step < 6; step++)
        {
            EngineHost.RunFrames(1);
            // x grows with each frame's time, so every update moves all particles.
            x += 1f * Time.deltaTime;
            var message = new ParticlesDataNetMessage();
            server.GetCompressedData(Particles(40, x), out message.Data.transformsData, out message.Data.positionCorrector, out message.Data.timeStamp);
            Assert.Equal(10, message.Data.positionCorrector.Length);
            // Of the 40 particles, 10 go as full positions and the other 30 as deltas in each
            // update.
            Assert.Equal(30, message.Data.transformsData.Length);

            // The message goes through the network loopback, so the client reads what was actually
            // sent.
            var received = NetworkMessageTests.Loopback<ParticlesDataNetMessage>(sim, NetMessageType.DEFORMABLEMESH_INITIALSTATUS, message);
            client.ProcessTransformsData(received.Data.transformsData, received.Data.positionCorrector, received.Data.timeStamp);
        }
        // Extra frames let the client settle on the last state.
        EngineHost.RunFrames(3);

        var expected = Particles(40, x);
        var rebuilt = client.GetProcessedData;
        for (int i = 0; i < 40; i++)
        {
            Assert.Equal(transformState.Alive, rebuilt[i].state);
            Assert.True(Vector3.Distance(expected[i].position, rebuilt[i].newPosition) < 0.01f, $"particle {i}");
            Assert.True(Quaternion.Angle(expected[i].rotation, rebuilt[i].newRotation) < 2f, $"particle {i}");
            Assert.Equal(0.25f, rebuilt[i].newScale, 2);
        }
        // Slot 40 was never sent, so it stays Dead.
        Assert.Equal(transformState.Dead, rebuilt[40].state);
    }

    [Fact]
    public void AParticleMissingFromTwoUpdatesDiesAndAStillOneSendsTheMiddleByte()
    {
        Simulation.Start();
        var server = new TransformDataCompressor(5f, 64, 2f, 1f, false);
        var all = Particles(5, 0);
        server.GetCompressedData(all, out _, out _, out _);
        EngineHost.RunFrames(1);
        server.GetCompressedData(all.Take(4).ToArray(), out _, out _, out _);
        // Missing once, particle 4 is Schrodinger; missing a second time, it is Dead.
        Assert.Equal(transformState.Schrodinger, server.GetProcessedData[4].state);
        EngineHost.RunFrames(1);
        server.GetCompressedData(all.Take(4).ToArray(), out var compressed, out var correctors, out _);
        Assert.Equal(transformState.Dead, server.GetProcessedData[4].state);
        Assert.Equal(new short[] { 0, 1, 2, 3 }, server.GetActiveParticlesIDs);

        // Two updates a second over four particles: a window of two full positions that moves along, the others go as deltas.
        Assert.Equal(new short[] { 0, 1 }, correctors.Select(c => c.Id));
        Assert.Equal(new short[] { 2, 3 }, compressed.Select(c => c.Id));
        // Particle 2 has not moved, so each of its delta bytes is 127 and its scale byte is 159.
        var still = compressed[0];
        Assert.Equal((127, 127, 127), (still.deltaPosition.x, still.deltaPosition.y, still.deltaPosition.z));
        Assert.Equal(159, still.scale);
    }
}
