using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The vehicle's mirror meshes: the glass of each mirror ("Left"/"Right" in the name gives its
/// side) and the highlight shown while a mirror is being adjusted ("Selection_" + mirror name).
/// </summary>
public class SelectionRearviewsDescriptor : MonoBehaviour
{
    public List<SkinnedMeshRenderer> selectionRearviews = new List<SkinnedMeshRenderer>();
    public List<SkinnedMeshRenderer> rearviewsObjects = new List<SkinnedMeshRenderer>();
}
