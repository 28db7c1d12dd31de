/*
 * Plays back transform snapshots from a TransformDataCompressor as instanced meshes, delayed and
 * interpolated. Each OnDataUpdated call turns the full processed-data array into an
 * InterpolationData array and queues it with its timestamp. It also resets the playback clock
 * syncTime to that timestamp minus delay. Update advances syncTime and steps through the queue as
 * a From/To pair whenever the clock passes the next timestamp. It then blends every particle alive
 * in From and draws them in batches of at most 1023 matrices. Init must run before any data
 * arrives or ClearData is called, because it creates the queues and subscribes the handler.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public partial class ParticleDataRenderer : MonoBehaviour
{

    public float delay = 1;
    public float maxDelay = 1;

    private TransformDataCompressor compressor;
    private bool unescaledtime;
    private bool initialized = false;
    private Matrix4x4[][] matrices;
    private Mesh particleMesh;
    private Material particleMaterial;
    private float syncTime;
    private Vector3 particleSize = new Vector3(1, 1, 1);

    const int RENDERER_LIMIT_SIZE = 1023;//Unity Mesh renderer limitation

    Queue<float> TimeStampsQueue;

    private bool firstMessageReceived = false;

    public void Init(TransformDataCompressor _dataCompressor, Mesh _particleMesh, Material _particleMaterial, int maxParticles, float particleDiameter, bool _unescaledTime)
    {
        // Repeat calls are ignored, so the handler is never subscribed twice and the buffers keep
        // their first size.
        if (!initialized)
        {
            compressor = _dataCompressor;
            particleMesh = _particleMesh;
            particleMaterial = _particleMaterial;
            dataQueue = new Queue<InterpolationData[]>();
            TimeStampsQueue = new Queue<float>();
            // One matrix array per batch of 1023, rounded up: 2500 max particles gives 3 arrays,
            // so maxParticles must cover every particle alive at once.
            matrices = new Matrix4x4[Mathf.CeilToInt(maxParticles / (float)RENDERER_LIMIT_SIZE)][];

            for (int i = 0; i < matrices.Length; i++)
                matrices[i] = new Matrix4x4[RENDERER_LIMIT_SIZE];

            particleDiameter /= 2;
            particleSize = new Vector3(particleDiameter, particleDiameter, particleDiameter);
            unescaledtime = _unescaledTime;


            compressor.OnDataUpdated += OnDataUpdated;
            initialized = true;
        }
    }

    public void ClearData()
    {
        // Both queues are cleared together to keep data and timestamps aligned; with both packages
        // nulled, Update waits for two new entries and takes them as a fresh pair.
        dataQueue.Clear();
        TimeStampsQueue.Clear();
        FromPackage.InterpolationData = null;
        ToPackage.InterpolationData = null;
    }

    public bool Pause { get; set; } = false;
    private void OnDataUpdated(TransformDataCompressor.ProcessedTransformData[] _processedData, float _timeStamp)
    {
        if (!firstMessageReceived)
        {
            firstMessageReceived = true;
        }

        // The clock is re-set on every message, so playback stays delay seconds behind the newest
        // data: a message at 10.0 with delay 1 puts syncTime at 9.0, and queued entries up to 9.0
        // become due.
        syncTime = _timeStamp - delay;

        dataQueue.Enqueue(GetInterpolationData(_processedData));
        TimeStampsQueue.Enqueue(_timeStamp);

    }

    private InterpolationData[] GetInterpolationData(TransformDataCompressor.ProcessedTransformData[] _transformDatas)
    {
        // One entry per processed transform, so every queued array has the compressor's full
        // length and index i names the same particle in From and To.
        InterpolationData[] interData = new InterpolationData[_transformDatas.Length];

        for (int i = 0; i < interData.Length; i++)
        {
            interData[i].position = _transformDatas[i].newPosition;
            interData[i].rotation = _transformDatas[i].newRotation;
            interData[i].scale = new Vector3(_transformDatas[i].newScale, _transformDatas[i].newScale, _transformDatas[i].newScale);
            // Only Alive counts; Schrodinger and Dead entries are skipped when drawing.
            interData[i].isAlive = _transformDatas[i].state == TransformDataCompressor.transformState.Alive;
        }

        return interData;
    }

    private float time = 0;
    private float deltaTime = 0;
    private int particlesAlive = 0;
    private int matricesArrayIndex = 0;
    void Update()
    {
        if (firstMessageReceived)
        {
            // While paused the clock stands still and the matrices are not rebuilt, but the last
            // computed matrices are still drawn below.
            if (!Pause)
            {
                if (unescaledtime)
                {
                    syncTime += Time.unscaledDeltaTime;
                    deltaTime += Time.unscaledDeltaTime;
                }
                else
                {
                    syncTime += Time.deltaTime;
                    deltaTime += Time.deltaTime;
                }

                if (TimeStampsQueue.Count > 0)
                {
                    // First pair: with no current segment and at least two entries queued, both
                    // are taken so interpolation has a start and an end.
                    if (syncTime >= TimeStampsQueue.Peek() && (FromPackage.InterpolationData == null || ToPackage.InterpolationData == null) &&
                      !(TimeStampsQueue.Count < 2))
                    {
                        deltaTime = 0f;
                        FromPackage = Dequeue();
                        ToPackage = Dequeue();
                    }
                    else if (syncTime >= TimeStampsQueue.Peek())
                    {
                        // Later segments slide forward: the old end becomes the new start, the
                        // next entry becomes the end, and deltaTime restarts so the blend begins
                        // at 0.
                        deltaTime = 0f;
                        FromPackage = ToPackage;
                        ToPackage = Dequeue();
                    }
                }

                if (FromPackage.InterpolationData != null)
                {
                    // Blend factor is elapsed time over the segment length: timestamps 10.0 and
                    // 10.1 with 0.05 s elapsed gives 0.5. Lerp and Slerp clamp it, so particles
                    // hold at To once it passes 1.
                    time = deltaTime / (ToPackage.TimeStamp - FromPackage.TimeStamp);
                    particlesAlive = 0;
                    matricesArrayIndex = 0;

                    for (int i = 0; i < ToPackage.InterpolationData.Length; i++)
                    {
                        // Batch and slot come from the running count of drawn particles: the
                        // 1500th alive particle (count 1499) goes to array 1, slot 476.
                        matricesArrayIndex = particlesAlive / RENDERER_LIMIT_SIZE;

                        if (FromPackage.InterpolationData[i].isAlive)
                        {
                            var _position = Vector3.Lerp(FromPackage.InterpolationData[i].position, ToPackage.InterpolationData[i].position, time);
                           // If the two rotations are far apart (absolute dot product 0.9 or
                           // less), To's stored rotation is replaced by From's, so the particle
                           // keeps its old rotation instead of turning through the jump; the write
                           // lands in the queued array, so the next segment also starts from the
                           // held rotation.
                           ToPackage.InterpolationData[i].rotation = Math.Abs(Quaternion.Dot(FromPackage.InterpolationData[i].rotation, ToPackage.InterpolationData[i].rotation)) > 0.9f ? ToPackage.InterpolationData[i].rotation : FromPackage.InterpolationData[i].rotation;
                            var _rotation = Quaternion.Slerp(FromPackage.InterpolationData[i].rotation, ToPackage.InterpolationData[i].rotation, time);
                            var _scale = Vector3.Lerp(FromPackage.InterpolationData[i].scale, ToPackage.InterpolationData[i].scale, time);

                            matrices[matricesArrayIndex][particlesAlive - matricesArrayIndex * RENDERER_LIMIT_SIZE].SetTRS(_position,
                             _rotation,
                             _scale);

                            particlesAlive++;
                        }
                    }
                }
            }

            if (particlesAlive > 0)
            {
                int remaining = particlesAlive;
                // Each batch draws up to 1023 instances: 1500 alive draws 1023 from array 0, then
                // 477 from array 1.
                for (int i = 0; i <= matricesArrayIndex; i++)
                {
                    Graphics.DrawMeshInstanced(particleMesh, 0, particleMaterial, matrices[i], Math.Min(RENDERER_LIMIT_SIZE, remaining));
                    remaining = remaining - RENDERER_LIMIT_SIZE;
                }
            }
        }
    }

    InterpolationPackage Dequeue()
    {
        // The data and timestamp queues are always filled and emptied together, so their heads
        // belong to the same message.
        return new InterpolationPackage(dataQueue.Dequeue(), TimeStampsQueue.Dequeue());
    }

    void OnDestroy()
    {
        // Unsubscribing stops the compressor from calling into a destroyed component.
        if (compressor != null)
            compressor.OnDataUpdated -= OnDataUpdated;
    }
}
