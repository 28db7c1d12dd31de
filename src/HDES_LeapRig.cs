/*
 * Holds an inspector-assigned transform for the rig's index finger.
 */
using UnityEngine;

public class HDES_LeapRig : MonoBehaviour
{
    public Transform fingerIndex;
}
