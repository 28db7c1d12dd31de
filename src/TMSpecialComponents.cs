using UnityEngine;

/// <summary>
/// On a pallet's placeholder model: adds the editor's components that the model lacks, its hover
/// outline.
/// </summary>
public class TMSpecialComponents : MonoBehaviour
{
    public void AddComponents() => gameObject.AddComponent<OutlineTM>();
}
