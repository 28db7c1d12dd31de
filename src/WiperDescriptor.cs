using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The wipers of a vehicle model: each wiper arm with the dummy hung on it, and the Animator that
/// sweeps them.
/// </summary>
public class WiperDescriptor : MonoBehaviour
{
    [Serializable]
    public class Wiper
    {
        public GameObject wiper;
        public GameObject wiperDummy;
    }

    public List<Wiper> wipers = new List<Wiper>();
    public Animator WiperAnimator;
}
