using UnityEngine;

public partial class UserVirtualCargoManager
{
    /// <summary>
    /// Reference axis that gives the tilt its sign: with up, tipping the body backwards counts positive.
    /// </summary>
    [SerializeField] private Vector3 angleSign = Vector3.up;
}
