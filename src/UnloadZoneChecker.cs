/*
 * Uses trigger callbacks on the required collider to track which unload zone containers and
 * loading areas a shovel is inside, and answers whether it may unload there and at what height.
 * After a disable the lists are cleared, and OnTriggerStay rebuilds them from the colliders still
 * overlapping. The component stays disabled until the deformable terrain operations service
 * reports ready.
 */
using UnityEngine;
using System.Collections.Generic;
using TellaDor.Services;
using Zenject;

[RequireComponent(typeof(Collider))]
public class UnloadZoneChecker : MonoBehaviour
{
    [System.NonSerialized]
    public List<UnloadZoneContainer> _unloadZoneContainers = new List<UnloadZoneContainer>();
    [System.NonSerialized]
    public bool _isInRemoteZone;
    [System.NonSerialized]
    public bool _arePhysicsActivated;

    public Vector3 ShovelRelativePosition { get; set; }
    public bool IsInLoadingZone { get; private set; }

    private IDeformableTerrainsOperationsService _deformableMeshesOperations;

    private bool _isRespawn;
    private int _zoneCount;

    [Inject]
    private void Init(IDeformableTerrainsOperationsService _deformableMeshesOperations)
    {
        this._deformableMeshesOperations = _deformableMeshesOperations;

        enabled = false;

        _deformableMeshesOperations.OnServiceReady += OnServiceReady;

    }
    public bool IsInRightZone()
    {
        return _unloadZoneContainers.Count > 0 || IsInLoadingZone;
    }

    public bool IsUnloadingAtSafeHeight()
    {
        // Only the first container is checked. The shovel height is this y plus
        // ShovelRelativePosition.y minus the container's y; for example, 5 + 1 - 2 = 4, which
        // passes only if unloadSafeHeight exceeds 4. With no container the result is true.
        if (_unloadZoneContainers.Count > 0)
            return transform.position.y + ShovelRelativePosition.y - _unloadZoneContainers[0].transform.position.y < _unloadZoneContainers[0].unloadSafeHeight;
        else
            return true;
    }

    private void OnServiceReady(IService service)
    {
        enabled = true;
    }

    private UnloadZoneContainer zoneContainer;

    private void PhysicsChange(bool status)
    {
        _arePhysicsActivated = status;
    }

    private void OnTriggerEnter(Collider col)
    {
        zoneContainer = col.GetComponent<UnloadZoneContainer>();
        // A container entered through two colliders is added twice, and each exit removes one
        // copy.
        if (ObjectUtil.IsNotNull(zoneContainer))
            _unloadZoneContainers.Add(zoneContainer);

        MultiTag multiTag = col.GetComponent<MultiTag>();
        if (ObjectUtil.IsNotNull(multiTag))
            IsInLoadingZone = multiTag.ContainsTag(Tags.LoadingArea) || IsInLoadingZone;
    }

    private void OnTriggerStay(Collider col)
    {
        // This runs only during respawn recovery. Recovery ends when a call finds the count
        // unchanged from the previous call, or when it meets a collider without a container.
        if (_isRespawn)
        {
            MultiTag multiTag = col.GetComponent<MultiTag>();
            if (ObjectUtil.IsNotNull(multiTag))
                IsInLoadingZone = multiTag.ContainsTag(Tags.LoadingArea) || IsInLoadingZone;

            zoneContainer = col.GetComponent<UnloadZoneContainer>();
            if (ObjectUtil.IsNotNull(zoneContainer))
            {
                // The Contains check is needed because stay fires on every physics step for each
                // overlapping collider.
                if (!_unloadZoneContainers.Contains(zoneContainer))
                    _unloadZoneContainers.Add(zoneContainer);

                if (_unloadZoneContainers.Count == _zoneCount)
                    _isRespawn = false;

                _zoneCount = _unloadZoneContainers.Count;
            }
            else
                _isRespawn = false;
        }
    }

    private void OnTriggerExit(Collider col)
    {
        zoneContainer = col.GetComponent<UnloadZoneContainer>();
        if (ObjectUtil.IsNotNull(zoneContainer))
            _unloadZoneContainers.Remove(zoneContainer);

        MultiTag multiTag = col.GetComponent<MultiTag>();
        if (ObjectUtil.IsNotNull(multiTag))
            IsInLoadingZone = !multiTag.ContainsTag(Tags.LoadingArea) && IsInLoadingZone;
    }

    private void Update()
    {
    }

    private void OnRespawn()
    {
        _unloadZoneContainers.Clear();

        _isRespawn = true;
        IsInLoadingZone = false;
    }

    private void OnDestroy()
    {
        _unloadZoneContainers.Clear();
    }

    private void OnDisable()
    {
        // Disabling runs the respawn reset. Trigger messages still reach disabled behaviours, so
        // OnTriggerStay can rebuild the lists.
        OnRespawn();

    }
}
