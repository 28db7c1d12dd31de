using System;
using UnityEngine;

namespace Perception
{
    /// <summary>
    /// A logic camera's perception: tells its listeners when the camera goes under a ceiling or
    /// out from under it.
    /// </summary>
    public class CameraPerceptionController : MonoBehaviour, ICameraPerceptionController
    {
#pragma warning disable 67
        public event Action<bool> OnCeilingChanged;
#pragma warning restore 67
    }
}
