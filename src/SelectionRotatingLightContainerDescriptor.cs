using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Where a vehicle carries its rotating lights: one container for each light of its lights piece.
/// </summary>
public class SelectionRotatingLightContainerDescriptor : MonoBehaviour
{
    public List<Transform> selectionRotatingLightContainers = new List<Transform>();
}
