/*
 * Packs per-particle transforms into compact records for sending and rebuilds them on receipt.
 * Both directions update one shared ProcessedTransformData table indexed by particle Id. On the
 * sending side, GetCompressedData stamps the time, updates the table from exact positions, and
 * sends most particles as byte-quantized position deltas and a rolling window of them as
 * full-precision correctors. The receiver passes those arrays with the sender's timestamp to
 * ProcessTransformsData, which decodes them and accumulates positions. Both paths demote every
 * entry one lifecycle step, promote each particle present in the input back to Alive, and raise
 * OnDataUpdated with the whole table. Deltas are quantized over a range scaled by the time since
 * the previous call, so sender and receiver must see the same sequence of timestamps.
 */
using UnityEngine;

public partial class TransformDataCompressor
{
    /// <summary>
    /// Defaults are set first; a new instance has initialized false, so the arguments always
    /// replace them. processedData is indexed by Id, so every Id must be below maxTransforms.
    /// </summary>
    public TransformDataCompressor(float _maxMetersPerSecond, int maxTransforms, float _timesPerSecond, float _maxParticleSize, bool _unescaledTime)
    {
        maxMetersPerSecond = 5f;
        // Bytes use 0..254 so the midpoint is exact: a normalized 0.5 maps to 127 and decodes back
        // to exactly 0.
        evenByte = 254f;
        minArrayposition = 0;

        if (!initialized)
        {
            maxMetersPerSecond = _maxMetersPerSecond;
            processedData = new ProcessedTransformData[maxTransforms];
            timesPerSecond = _timesPerSecond;
            maxParticleSize = _maxParticleSize;
            unescaledTime = _unescaledTime;
            initialized = true;
        }
    }

    private short[] activeParticlesID;
    private float maxMetersPerSecond;
    private float MaxMetersPerIteration;
    private float evenByte;
    private float timesPerSecond;
    private float maxParticleSize;
    private bool unescaledTime;

    /// <summary>
    /// Each update demotes Alive to Schrodinger and Schrodinger to Dead, and a particle in the
    /// input returns to Alive, so one missed update leaves it Schrodinger and two leave it Dead.
    /// </summary>
    public enum transformState : byte
    {
        Dead = 0,
        Schrodinger = 1,
        Alive = 2
    }

    private float normalicer;
    private float lastTimeStamp;

    public struct ByteVector3
    {
        public byte x;
        public byte y;
        public byte z;
    }

    /// <summary>
    /// Delta and rotation take three bytes each and scale one; the Id is a short, so it holds
    /// values up to 32767.
    /// </summary>
    public struct CompressedTransformsData
    {
        public ByteVector3 deltaPosition;
        public ByteVector3 rotation;
        public byte scale;
        public short Id;
    }

    private int minArrayposition;
    private bool initialized;

    public void GetCompressedData(RawTransformData[] rawData, out CompressedTransformsData[] compressed, out PositionTransformDataCorrector[] correctors, out float timeStamp)
    {
        // Once the window has reached the end of the array, or the array got shorter, it restarts
        // at index 0.
        minArrayposition = minArrayposition < rawData.Length ? minArrayposition : 0;
        if (unescaledTime)
            timeStamp = Time.realtimeSinceStartup;
        else
            timeStamp = Time.timeSinceLevelLoad;
        normalicer = timeStamp - lastTimeStamp;
        // The delta range grows with elapsed time: 5 m/s over 0.1 s gives 0.5 m, so each delta
        // axis is quantized over -0.5..0.5 m in steps of about 0.004 m and larger movements clamp.
        MaxMetersPerIteration = maxMetersPerSecond * normalicer;
        lastTimeStamp = timeStamp;

        UpdateProcessedDataList(rawData, true);

        // Window size is the particle count divided by timesPerSecond, but at least
        // timesPerSecond: 300 particles at 10 gives 30, 50 particles gives 10. With 300 the
        // windows run 0-30, 30-60 up to 270-300 and then wrap, so each particle gets a
        // full-precision correction every tenth call.
        int recordDataLength = Mathf.FloorToInt(rawData.Length / timesPerSecond) < (int)timesPerSecond ? (int)timesPerSecond : Mathf.FloorToInt(rawData.Length / timesPerSecond);

        int max = minArrayposition + recordDataLength > (rawData.Length) ? rawData.Length : minArrayposition + recordDataLength;

        // Both recorders read the table after UpdateProcessedDataList, so deltas and positions
        // belong to this call's timestamp.
        compressed = RecordCompressedData(rawData, minArrayposition, max);
        correctors = RecordCorrectorsData(rawData, minArrayposition, max);

        minArrayposition = max;
    }

    public void ProcessTransformsData(CompressedTransformsData[] _recordData, PositionTransformDataCorrector[] _correctorData, float _timeStamp)
    {
        // Mirrors the sender's bookkeeping: with the same timestamps, MaxMetersPerIteration
        // matches and the deltas decode to the same scale.
        normalicer = _timeStamp - lastTimeStamp;
        MaxMetersPerIteration = maxMetersPerSecond * normalicer;
        lastTimeStamp = _timeStamp;
        UpdateProcessedDataList(DecompressData(_recordData, _correctorData), false);
    }

    public ProcessedTransformData[] GetProcessedData
    {
        get
        {
            return processedData;
        }
    }

    public short[] GetActiveParticlesIDs
    {
        get
        {
            return activeParticlesID;
        }
    }

    public float NormalizedTimeBetweenDatas(float _timeStamp)
    {
        // Fraction of the last interval elapsed since the last timestamp: last 10.0, interval 0.1,
        // query 10.05 gives 0.5; values past 1 mean the next update is late.
        return (_timeStamp - lastTimeStamp) / normalicer;
    }

    private void UpdateProcessedDataList(RawTransformData[] rawData, bool _server)
    {
        activeParticlesID = new short[rawData.Length];
        ProcessedTransformData _newProcessedData = new ProcessedTransformData();

        // Demotion must run before the loop so particles present in rawData are promoted from
        // their demoted state.
        PreProcessData(_newProcessedData);
        for (int i = 0; i < rawData.Length; i++)
        {
            activeParticlesID[i] = rawData[i].Id;

            if (_server)
                processedData[rawData[i].Id] = ServerUpdatePositionAndRotation(processedData[rawData[i].Id], rawData[i], _newProcessedData);
            else
                processedData[rawData[i].Id] = ClientUpdatePositionAndRotation(processedData[rawData[i].Id], rawData[i], _newProcessedData);
        }

        OnDataUpdated?.Invoke(processedData, lastTimeStamp);
    }

    void PreProcessData(ProcessedTransformData _newProcessedData)
    {
        for (int i = 0; i < processedData.Length; i++)
        {
            // The table holds structs, so each entry is copied, changed and written back.
            _newProcessedData = processedData[i];

            // Dead entries match no case and stay Dead.
            switch (processedData[i].state)
            {
                case transformState.Schrodinger:
                    _newProcessedData.state = transformState.Dead;
                    break;

                case transformState.Alive:
                    _newProcessedData.state = transformState.Schrodinger;
                    break;
            }

            processedData[i] = _newProcessedData;
        }
    }

    private ProcessedTransformData ServerUpdatePositionAndRotation(ProcessedTransformData processedData, RawTransformData rawData, ProcessedTransformData _newProcessedData)
    {
        _newProcessedData = processedData;

        switch (processedData.state)
        {
            case transformState.Schrodinger:
                // Schrodinger means the particle was present last time: its previous position is
                // rebuilt as last plus delta and the new delta is measured from there, so a
                // receiver adding the delta to its previous position lands on the raw position
                // when nothing is rounded.
                _newProcessedData.lastPosition = _newProcessedData.lastPosition + _newProcessedData.deltaPosition;
                _newProcessedData.deltaPosition = rawData.position - _newProcessedData.lastPosition;
                _newProcessedData.newPosition = _newProcessedData.lastPosition + _newProcessedData.deltaPosition;
                _newProcessedData.lastRotation = _newProcessedData.newRotation;
                _newProcessedData.newRotation = rawData.rotation;
                _newProcessedData.lastScale = _newProcessedData.newScale;
                _newProcessedData.newScale = rawData.scale;
                _newProcessedData.state = transformState.Alive;
                break;

            case transformState.Dead:
                // A particle that was Dead has no previous position, so its whole position is sent
                // as the delta from zero and rotation and scale start without blending.
                _newProcessedData.lastPosition = Vector3.zero;
                _newProcessedData.deltaPosition = rawData.position;
                _newProcessedData.newPosition = _newProcessedData.deltaPosition;
                _newProcessedData.lastRotation = rawData.rotation;
                _newProcessedData.newRotation = rawData.rotation;
                _newProcessedData.lastScale = rawData.scale;
                _newProcessedData.newScale = rawData.scale;
                _newProcessedData.state = transformState.Alive;
                break;
        }
        return _newProcessedData;
    }

    private ProcessedTransformData ClientUpdatePositionAndRotation(ProcessedTransformData processedData, RawTransformData rawData, ProcessedTransformData _newProcessedData)
    {
        // Correctors carry absolute positions, so the position is set directly with a zero delta,
        // removing rounding error built up from summed deltas.
        if (rawData.isPositionCorrection)
        {
            switch (processedData.state)
            {
                case transformState.Schrodinger:
                    _newProcessedData.lastPosition = rawData.position;
                    _newProcessedData.deltaPosition = Vector3.zero;
                    _newProcessedData.newPosition = rawData.position;
                    // Rotation and scale still blend from the previous values, as for ordinary
                    // records.
                    _newProcessedData.lastRotation = processedData.newRotation;
                    _newProcessedData.newRotation = rawData.rotation;
                    _newProcessedData.lastScale = processedData.newScale;
                    _newProcessedData.newScale = rawData.scale;
                    _newProcessedData.state = transformState.Alive;
                    break;

                case transformState.Dead:
                    _newProcessedData.lastPosition = rawData.position;
                    _newProcessedData.deltaPosition = Vector3.zero;
                    _newProcessedData.newPosition = _newProcessedData.lastPosition;
                    _newProcessedData.lastRotation = rawData.rotation;
                    _newProcessedData.newRotation = rawData.rotation;
                    _newProcessedData.lastScale = rawData.scale;
                    _newProcessedData.newScale = rawData.scale;
                    _newProcessedData.state = transformState.Alive;
                    break;
            }

            rawData.isPositionCorrection = false;
        }
        else
        {
            switch (processedData.state)
            {
                case transformState.Schrodinger:
                    // Ordinary records hold a delta in position, added to the previous decoded
                    // position, so rounding error accumulates until the particle's turn in the
                    // corrector window.
                    _newProcessedData.lastPosition = processedData.newPosition;
                    _newProcessedData.deltaPosition = rawData.position;
                    _newProcessedData.newPosition = _newProcessedData.lastPosition + _newProcessedData.deltaPosition;
                    _newProcessedData.lastRotation = processedData.newRotation;
                    _newProcessedData.newRotation = rawData.rotation;
                    _newProcessedData.lastScale = processedData.newScale;
                    _newProcessedData.newScale = rawData.scale;
                    _newProcessedData.state = transformState.Alive;
                    break;

                case transformState.Dead:
                    // A particle with no history takes the received value as its position.
                    _newProcessedData.lastPosition = rawData.position;
                    _newProcessedData.deltaPosition = Vector3.zero;
                    _newProcessedData.newPosition = _newProcessedData.lastPosition;
                    _newProcessedData.lastRotation = rawData.rotation;
                    _newProcessedData.newRotation = rawData.rotation;
                    _newProcessedData.lastScale = rawData.scale;
                    _newProcessedData.newScale = rawData.scale;
                    _newProcessedData.state = transformState.Alive;
                    break;
            }
        }

        return _newProcessedData;
    }

    private CompressedTransformsData[] RecordCompressedData(RawTransformData[] rawdata, int min, int max)
    {
        // Everything outside the window is compressed: 300 particles with window 30-60 gives 270
        // records.
        int compressedCount = rawdata.Length - max + min;
        CompressedTransformsData[] compressedData = new CompressedTransformsData[compressedCount];

        int compressedIndex = 0;
        // Window entries are skipped here and sent by RecordCorrectorsData, so each particle is
        // sent once per call.
        for (short i = 0; i < rawdata.Length; i++)
        {
            if (i >= min && i < max)
                continue;

            compressedData[compressedIndex].Id = rawdata[i].Id;
            // Deltas use this call's MaxMetersPerIteration as range; scale uses maxParticleSize.
            compressedData[compressedIndex].deltaPosition = ConvertToByteVector3(processedData[rawdata[i].Id].deltaPosition, MaxMetersPerIteration);
            compressedData[compressedIndex].rotation = ConvertToByteVector3(processedData[rawdata[i].Id].newRotation);
            compressedData[compressedIndex].scale = ConvertToByte(processedData[rawdata[i].Id].newScale, maxParticleSize);
            compressedIndex++;
        }
        return compressedData;
    }

    private PositionTransformDataCorrector[] RecordCorrectorsData(RawTransformData[] rawdata, int min, int max)
    {
        // The corrector array holds exactly the window, max - min entries.
        PositionTransformDataCorrector[] correctorsData = new PositionTransformDataCorrector[max - min];

        int correctorIndex = 0;
        for (short i = 0; i < rawdata.Length; i++)
        {
            if (i < min || i >= max)
                continue;

            correctorsData[correctorIndex].Id = rawdata[i].Id;
            // Position goes out as a full Vector3, while rotation and scale are quantized the same
            // way as in compressed records.
            correctorsData[correctorIndex].position = processedData[rawdata[i].Id].newPosition;
            correctorsData[correctorIndex].rotation = ConvertToByteVector3(processedData[rawdata[i].Id].newRotation);
            correctorsData[correctorIndex].scale = ConvertToByte(processedData[rawdata[i].Id].newScale, maxParticleSize);
            correctorIndex++;
        }
        return correctorsData;
    }

    private RawTransformData[] DecompressData(CompressedTransformsData[] compressedData, PositionTransformDataCorrector[] correctorData)
    {
        // Compressed records are decoded first and correctors appended after them, flagged so the
        // client path treats their positions as absolute.
        RawTransformData[] rawData = new RawTransformData[compressedData.Length + correctorData.Length];
        for (int i = 0; i < compressedData.Length; i++)
        {
            rawData[i].Id = compressedData[i].Id;
            rawData[i].position = ConvertByteVector3ToVector3(compressedData[i].deltaPosition, MaxMetersPerIteration);
            rawData[i].rotation = ConvertByteVector3ToQuaternion(compressedData[i].rotation);
            rawData[i].scale = ConvertByteToFloat(compressedData[i].scale, maxParticleSize);
        }
        int correctorIndex = 0;
        for (int i = compressedData.Length; i < rawData.Length; i++)
        {
            rawData[i].Id = correctorData[correctorIndex].Id;
            rawData[i].position = correctorData[correctorIndex].position;
            rawData[i].rotation = ConvertByteVector3ToQuaternion(correctorData[correctorIndex].rotation);
            rawData[i].scale = ConvertByteToFloat(correctorData[correctorIndex].scale, maxParticleSize);
            rawData[i].isPositionCorrection = true;
            correctorIndex++;
        }

        return rawData;
    }

    private byte ConvertToByte(float value, float maxValue = 1f)
    {
        // Maps -max..max to 0..1 and then to 0..254; values above max give 254 and values below
        // -max clamp to 0. With max 2, 0.5 becomes 0.625, then 159, which decodes to about 0.504.
        float normalized = value > maxValue ? 1f : value / maxValue / 2f + .5f;
        normalized = normalized < 0 ? 0 : normalized;
        return (byte)(Mathf.RoundToInt(normalized * evenByte));
    }

    private ByteVector3 ConvertToByteVector3(Vector3 vector, float maxValue)
    {
        ByteVector3 result;
        result.x = ConvertToByte(vector.x, maxValue);
        result.y = ConvertToByte(vector.y, maxValue);
        result.z = ConvertToByte(vector.z, maxValue);
        return result;
    }

    /// <summary>
    /// q and -q are the same rotation, so the sign is flipped to make w non-negative; w is dropped
    /// and rebuilt on decode. Unit quaternion parts lie in -1..1, hence the default range of 1.
    /// </summary>
    private ByteVector3 ConvertToByteVector3(Quaternion quaternion)
    {
        ByteVector3 result;
        if (quaternion.w >= 0)
        {
            result.x = ConvertToByte(quaternion.x);
            result.y = ConvertToByte(quaternion.y);
            result.z = ConvertToByte(quaternion.z);
        }
        else
        {
            result.x = ConvertToByte(-quaternion.x);
            result.y = ConvertToByte(-quaternion.y);
            result.z = ConvertToByte(-quaternion.z);
        }
        return result;
    }

    private float ConvertByteToFloat(byte value, float maxvalue = 1f)
    {
        // Inverse of ConvertToByte: 127 gives 0, 254 gives +maxvalue, 0 gives -maxvalue.
        float result = value / evenByte;
        return (result - .5f) * maxvalue * 2f;
    }

    private Vector3 ConvertByteVector3ToVector3(ByteVector3 byteVector, float maxvalue)
    {
        Vector3 result;
        result.x = ConvertByteToFloat(byteVector.x, maxvalue);
        result.y = ConvertByteToFloat(byteVector.y, maxvalue);
        result.z = ConvertByteToFloat(byteVector.z, maxvalue);
        return result;
    }

    private Quaternion ConvertByteVector3ToQuaternion(ByteVector3 byteVector)
    {
        Quaternion result;
        result.x = ConvertByteToFloat(byteVector.x);
        result.y = ConvertByteToFloat(byteVector.y);
        result.z = ConvertByteToFloat(byteVector.z);
        // Rounding can push x²+y²+z² past 1; z is then dropped so w can still be rebuilt.
        result.z = result.x * result.x + result.y * result.y + result.z * result.z <= 1 ? result.z : 0;
        float value = 1 - (result.x * result.x + result.y * result.y + result.z * result.z);
        // w is rebuilt as the non-negative root; Abs absorbs a small negative value left by
        // rounding, and the final normalize restores unit length.
        result.w = Mathf.Sqrt(Mathf.Abs(value));

        return Quaternion.Normalize(result);
    }
}
