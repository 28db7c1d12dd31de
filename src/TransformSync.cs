/*
 * Replicates the poses of a list of transforms from the client with authority to every other
 * client and plays them back smoothly. On the owner, NetUpdate calls SendTransforms, which sends
 * one Command per transform and then a closing CmdFinishStream; the server relays each one as a
 * ClientRpc. Non-owner clients store per-index samples in tempPackages, and on the finish call
 * they push a timestamped InterpolationPackage onto timeLine. Update then blends between two
 * packages, with playback held delay seconds behind the sender's clock, and snaps on long jumps or
 * respawn flags. Respawn and full-state messages skip the timeline and set poses directly.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using ModestTree;
using UnityEngine;
using UnityEngine.Networking;

public partial class TransformSync : NetAuthorityBehaviour
{
    /// <summary>
    /// One synced transform, plus whether interpolation and respawn also apply its rotation on
    /// receiving clients.
    /// </summary>
    [Serializable]
    public class SyncableTransfrom {
        public bool syncRotation;
        public Transform transform;
        public SyncableTransfrom(Transform transform, bool syncRotation) {
            this.syncRotation = syncRotation;
            this.transform = transform;
        }
    }


    protected partial class InterpolationPackage {
        public float timeStamp;
        public bool respawn;

        public InterpolationPackage() {
            timeStamp = 0;
            packages = new List<TransformPackage>();
        }
    }
    /// <summary>
    /// If the root moves farther than this between two packages, it snaps instead of blending;
    /// GetStep compares squared lengths, so the limit is 1600.
    /// </summary>
    protected const float MaxDistance = 40.0f;
    /// <summary>
    /// A gap longer than this between consecutive packages makes ChangePackage restart playback
    /// from the current pose.
    /// </summary>
    protected const float MaxDelay = 0.5f;

    [SerializeField]
    public List<SyncableTransfrom> transformsToSync;
    protected float deltaSyncTime;
    private float time;

    /// <summary>
    /// Pop returns the newest package first, and ChangePackage clears the stack after each switch.
    /// </summary>
    protected Stack<InterpolationPackage> timeLine;

    protected InterpolationPackage fromPackage;
    protected InterpolationPackage toPackage;
    public float SyncTime { get; set; }
    public int PackageCount { get { return timeLine.Count; } }

    protected bool interpolating;
    protected bool initialized;
    protected bool newPackage;

    /// <summary>
    /// Playback lag behind the sender's timestamps; StartInterpolation and ChangePackage subtract
    /// it from a package timestamp to set SyncTime.
    /// </summary>
    protected float delay;

    public bool isRespawning;

    public void StopAutomaticSync()
    {
        // Stops every coroutine on this behaviour, not just the one started by StartAutomaticSync.
        StopAllCoroutines();
    }

    public void StartAutomaticSync()
    {
        // A sendRate of zero or less leaves automatic sending off.
        if (sendRate > 0)
            StartCoroutine(UpdateIfConnected());
    }

    public TransformSync()
    {
        transformsToSync = new List<SyncableTransfrom>();
        tempPackages = new List<TransformPackage>();
        timeLine = new Stack<InterpolationPackage>();
        deltaSyncTime = 0;
        interpolating = false;
        initialized = false;
        newPackage = false;
        delay = 0.33f;
        isRespawning = false;
    }

    protected override void NetStart()
    {
        // Removing nulls before tempPackages is sized keeps slot i lined up with
        // transformsToSync[i].
        RemoveAllNulls();
        for (int x = 0; x < transformsToSync.Count; x++) {
            tempPackages.Add(new TransformPackage());
        }
        // Until this is set, CanStartInterpolation is false, so incoming samples are dropped.
        initialized = true;
    }

    public override void OnStartAuthority()
    {
        base.OnStartAuthority();
    }

    /// <summary>
    /// Sends the current pose of every transform through the server to all clients, where it is
    /// applied at once without the timeline.
    /// </summary>
    protected void NewClientConnected(NetworkConnection conn) {
        for (int x = 0; x < transformsToSync.Count; x++) {
            CmdUpdateTransformStatus(x, transformsToSync[x].transform.position, transformsToSync[x].transform.rotation);
        }
    }

    [Command(channel = 4)]
    protected void CmdUpdateTransformStatus(int i, Vector3 position, Quaternion rotation) {
        RpcUpdateTransformStatus(i, position, rotation);
    }

    [ClientRpc(channel = 4)]
    protected void RpcUpdateTransformStatus(int i, Vector3 position, Quaternion rotation) {
        // Drops indexes that fall outside this client's list.
        if(transformsToSync == null || i < 0 || i >= transformsToSync.Count)
            return;
        // Sets world position and rotation for every index, including the ones that other paths
        // treat in local space.
        transformsToSync[i].transform.position = position;
        transformsToSync[i].transform.rotation = rotation;
    }

    protected void RemoveAllNulls() {
        transformsToSync.RemoveAll(t => t.transform.IsNull());
    }

    protected void OnDisable() {
        // When the component is disabled while connected, remote copies get one final snapped
        // pose.
        if (NetService != null && NetService.IsConnected())
            SendUnusedPosition(Time.unscaledTime);
    }
    protected override void NetUpdate() {
        SendTransforms(Time.unscaledTime);
    }

    public void SendUnusedPosition(float timeStamp) {
        // A distant point, 50000 on each axis; because CmdFinishStream is sent with spawn true,
        // receivers snap to it instead of lerping.
        var position = new Vector3(50000, 50000, 50000);
        for (int i = 0; i < transformsToSync.Count; i++) {
            if (transformsToSync[i].transform.IsNull())
                continue;
            CmdSendTransform(i, position, Quaternion.identity);
        }
        CmdFinishStream(timeStamp, true);
    }

    public void Respawn(Vector3 pos, Quaternion rot, int i=0) {
        CmdSendRespawn(pos, rot);
    }

    [Command(channel = 4)]
    protected void CmdSendRespawn(Vector3 pos, Quaternion rot) {
        RpcReceiveRespawn(pos, rot);
    }

    [ClientRpc(channel = 4)]
    protected void RpcReceiveRespawn(Vector3 pos, Quaternion rot) {
        // The owner already has this pose.
        if (hasAuthority)
            return;
        respawnPos = pos;
        respawnRot = rot;
        // Update sees this flag and calls setTransformOnRespawn instead of Interpolate.
        isRespawning = true;
    }

    public virtual void SendTransforms(float timeStamp, bool spawn = false)
    {
        for (int i = 0; i < transformsToSync.Count; i++)
        {
            // Skipped entries send nothing, so on receivers their slot keeps its previous sample.
            if (transformsToSync[i].transform.IsNull() || !transformsToSync[i].transform.gameObject.activeInHierarchy)
                continue;
            // Index 0 is sent in world space and every other index in local space.
            CmdSendTransform(i, i == 0 ? transformsToSync[i].transform.position : transformsToSync[i].transform.localPosition, i == 0 ? transformsToSync[i].transform.rotation : transformsToSync[i].transform.localRotation);
        }
        CmdFinishStream(timeStamp, spawn);
    }

    [Command(channel = 4)]
    protected void CmdSendTransform(int i, Vector3 position, Quaternion rotation)
    {
        RpcReceiveTransform(i, position, rotation);
    }

    [ClientRpc(channel = 4)]
    protected void RpcReceiveTransform(int i, Vector3 position, Quaternion rotation)
    {
        // Samples are ignored on the owner, before reception is armed, and for indexes with no
        // slot.
        if (!CanStartInterpolation() || hasAuthority || i < 0 || tempPackages.Count <= i)
            return;
            tempPackages[i] = new TransformPackage(i, position, rotation);
    }

    [Command(channel = 4)]
    protected void CmdFinishStream(float timeStamp, bool spawn)
    {
        RpcFinishStream(timeStamp, spawn);
    }


    [ClientRpc(channel = 4)]
    protected void RpcFinishStream(float timeStamp, bool spawn)
    {
        if (hasAuthority)
            return;
        // The first finish message only arms reception; samples are accepted from then on, so the
        // first round queued is the one after it.
        if (!CanStartInterpolation())
            newPackage = true;
        else
        {
            InterpolationPackage package = new InterpolationPackage();
            package.timeStamp = timeStamp;
            package.respawn = spawn;
            package.packages = new List<TransformPackage>(tempPackages);
            timeLine.Push(package);
            StartInterpolation();
        }
    }

    protected bool CanStartInterpolation()
    {
        return initialized && newPackage;
    }

    protected void Update()
    {
        if (hasAuthority)
            return;
        // Both clocks advance in unscaled time, matching the Time.unscaledTime stamps the sender
        // uses.
        SyncTime += Time.unscaledDeltaTime;
        deltaSyncTime += Time.unscaledDeltaTime;
        if (!isRespawning)
            Interpolate();
        else {
            // Respawn ends the current blend; since the timeline is cleared, two new packages must
            // arrive before blending resumes.
            interpolating = false;
            setTransformOnRespawn();
        }
    }

    protected void StartInterpolation()
    {
        if (interpolating)
            return;
        if (timeLine.Count < 2)
            return;
        // The stack yields the newest round as toPackage and the round before it as fromPackage.
        toPackage = timeLine.Pop();
        fromPackage = timeLine.Pop();
        // Example: with fromPackage at 10.0, SyncTime starts at 9.67; with toPackage at 10.1,
        // ChangePackage switches once SyncTime passes 10.1, about 0.43 s later.
        SyncTime = fromPackage.timeStamp - delay;
        deltaSyncTime = 0;
        interpolating = true;
    }

    protected void setTransformOnRespawn() {
        timeLine.Clear();
        for(int i = 0; i < transformsToSync.Count; i++) {
            if (i == 0) {
                transformsToSync[i].transform.position = respawnPos;
                if (transformsToSync[i].syncRotation) transformsToSync[i].transform.rotation = respawnRot;
            }
                
            else
            {
                transformsToSync[i].transform.localPosition = respawnPos;
                if (transformsToSync[i].syncRotation) transformsToSync[i].transform.localRotation = respawnRot;
            }
               
        }
        isRespawning = false;
    }

    protected void ChangePackage()
    {
        float elapsedTime = SyncTime - toPackage.timeStamp;
        // With no package left, blending stops at the last pose, and the next finish message
        // restarts it.
        if (elapsedTime > 0 && timeLine.IsEmpty())
        {
            interpolating = false;
        }
        else if (elapsedTime > 0 && Math.Abs(timeLine.Peek().timeStamp - toPackage.timeStamp) > 0)
        {
            // Carries the overshoot past the old target into the new segment.
            deltaSyncTime = elapsedTime;
            fromPackage = toPackage;
            toPackage = timeLine.Pop();

            // For a gap over 0.5 s, an older package becomes the start, and its slots are
            // overwritten with the current pose, so the blend starts where the object is now.
            if((toPackage.timeStamp - fromPackage.timeStamp) > MaxDelay && timeLine.Count > 0) {
                fromPackage = timeLine.Pop();
                SyncTime =  fromPackage.timeStamp - delay;
                for(int i = 0; i < transformsToSync.Count; i++) {
                    if (i == 0)
                        fromPackage.packages[i] = new TransformPackage(i, transformsToSync[i].transform.position, transformsToSync[i].transform.rotation);
                    else
                        fromPackage.packages[i] = new TransformPackage(i, transformsToSync[i].transform.localPosition, transformsToSync[i].transform.localRotation);
                }
            }
            // Older packages are discarded, so the next switch uses whatever arrives next.
            timeLine.Clear();
        }
    }

    protected float GetStep()
    {
        float syncDelay = toPackage.timeStamp - fromPackage.timeStamp;
        // Example: packages 0.1 s apart with deltaSyncTime 0.05 give step 0.5; Unity's Lerp and
        // Slerp clamp step to 0..1, so values past 1 hold the target pose.
        float step = deltaSyncTime / syncDelay;
        if (IsTooFarAway(fromPackage.packages[0].Position, toPackage.packages[0].Position) || toPackage.respawn)
            step = 1;
        return step;
    }

    protected void Interpolate()
    {
        if (!interpolating)
            return;

        // A package with no samples leaves nothing to blend.
        if (fromPackage.packages.Count == 0)
            return;

        // The segment is switched first, so step is measured against the current pair.
        ChangePackage();
        float step = GetStep();

        for (int i = 0; i < transformsToSync.Count; i++)
        {
            // World space for index 0 and local space for the rest, matching SendTransforms.
            if (i == 0) {
                transformsToSync[i].transform.position = Vector3.Lerp(fromPackage.packages[i].Position, toPackage.packages[i].Position, step);
                if(transformsToSync[i].syncRotation)
                    transformsToSync[i].transform.rotation = Quaternion.Slerp(fromPackage.packages[i].Rotation, toPackage.packages[i].Rotation, step);
            }
            else {
                transformsToSync[i].transform.localPosition = Vector3.Lerp(fromPackage.packages[i].Position, toPackage.packages[i].Position, step);
                if (transformsToSync[i].syncRotation)
                    transformsToSync[i].transform.localRotation = Quaternion.Slerp(fromPackage.packages[i].Rotation, toPackage.packages[i].Rotation, step);
            }  
        }
    }

    protected bool IsTooFarAway(Vector3 origin, Vector3 end)
    {
        return Vector3.SqrMagnitude(origin - end) > (MaxDistance * MaxDistance);
    }

    protected void OnDestroy()
    {
        timeLine.Clear();
        timeLine = null;
    }

    protected override bool ShouldAddBehaviour() {
        // True if any of the listed descriptor components is present, or the object's name
        // contains any of the listed substrings.
        return (GetComponent<VehicleMeshDescriptor>().IsNotNull() ||
            GetComponent<JALTALORTrafficVehicleGraphicsDescriptor>().IsNotNull() ||
            GetComponent<BellowsDescriptor>().IsNotNull() ||
            GetComponent<AGXMultipleTransformsDescriptor>().IsNotNull() ||
            name.Contains("Pedestrian") || name.Contains("Crossing") || name.Contains("TrafficCrash") || name.Contains("BrokenCrash") || name.Contains("Wheelchair_PF")) ||
            (GetComponent<TellaDor.Services.Passengers.PassengerDescriptor>().IsNotNull());
    }

    protected override void AddBehaviourToGameObject() {
        // Removes an existing NetworkTransform from this object at once; the true flag also allows
        // removal from assets.
        var networkTransform = GetComponent<NetworkTransform>();
        if(networkTransform.IsNotNull())
            DestroyImmediate(networkTransform, true);
    }

    protected override void DefaultConfiguration() {
        // The object's own transform becomes index 0, the slot synced in world space, with
        // rotation applied.
        sendRate = 10;
        transformsToSync.Add(new SyncableTransfrom(transform, true));
    }

    public virtual void AddTransform(Transform t, bool interpolateRotation) {
        transformsToSync.Add(new SyncableTransfrom(t, interpolateRotation));
    }

    public void RemoveTransform(Transform t) {
        // If t is not registered, FirstOrDefault yields null and no entry for t is removed.
        transformsToSync.Remove(transformsToSync.FirstOrDefault(p => p.transform == t));
        // The component destroys itself once it has nothing left to sync.
        if(!transformsToSync.Any()) {
            DestroyImmediate(this, true);
        }
    }

    public void RemoveBaseTransform() {
        RemoveTransform(transform);
    }
}
