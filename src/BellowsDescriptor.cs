using UnityEngine;

/// <summary>
/// The bellows piece of an articulated vehicle; its parts hang under a child named "root".
/// </summary>
public class BellowsDescriptor : MonoBehaviour
{
}
