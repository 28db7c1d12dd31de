using UnityEngine;

/// <summary>
/// The handlebar of a two-wheeler, which carries its mirrors.
/// </summary>
public class HandlebarDescriptor : MonoBehaviour
{
    public Transform handlebar;
}
