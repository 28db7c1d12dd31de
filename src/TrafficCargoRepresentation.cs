/*
 * Shows a vehicle's cargo by posing the Cargo animation, on an animator found under this object's
 * parent, at the fill ratio of the container below this object.
 */
using UnityEngine;
using Zenject;

public class TrafficCargoRepresentation : MonoBehaviour
{
    Animator _mVisualCargo;
    UnloadZoneContainer _mContainer;
    int m_animationHash;

    bool _updateAnimation = false;

    public bool invertAnimation = false;

    [Inject]
    private void Start()
    {
        Transform parent = gameObject.transform.parent;
        _mVisualCargo = parent.GetComponentInChildren<Animator>();
        _mContainer = GetComponentInChildren<UnloadZoneContainer>();

        // Sand and SandDumper zones follow the ratio every frame. RockDumper is frozen at the
        // start of the clip, or at its end with invertAnimation. Any other zone sets nothing up
        // and never updates.
        switch(_mContainer._unloadZone)
        {
            case UnloadZone.SandDumper:
                m_animationHash = _mVisualCargo.GetCurrentAnimatorStateInfo(0).shortNameHash;
                _mVisualCargo.enabled = true;
                _updateAnimation = true;
                break;
            case UnloadZone.RockDumper:
                _mVisualCargo.speed = 0;
                _mVisualCargo.Play("Cargo", 0, invertAnimation ? 1 : 0);
                _updateAnimation = false;
                break;
            case UnloadZone.Sand:
                m_animationHash = _mVisualCargo.GetCurrentAnimatorStateInfo(0).shortNameHash;
                _mVisualCargo.enabled = true;
                _updateAnimation = true;
                break;
        }
    }

    void Update()
    {
        if (!_updateAnimation)
            return;

        // Play with a normalized time poses the clip directly, so a ratio of 0.4 shows 40% of
        // Cargo, or 60% when inverted.
        if(invertAnimation)
            _mVisualCargo.Play("Cargo", 0, 1 - _mContainer.GetCargoRatio);
        else
            _mVisualCargo.Play("Cargo", 0, _mContainer.GetCargoRatio);
    }
}
