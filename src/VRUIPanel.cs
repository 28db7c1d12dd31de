/*
 * Component that has no members beyond what MonoBehaviour provides.
 */
using UnityEngine;

public class VRUIPanel: MonoBehaviour
{
}
