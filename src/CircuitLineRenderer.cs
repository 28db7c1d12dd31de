using UnityEngine;

/// <summary>
/// The object that draws a circuit line in the editor's scene.
/// </summary>
public class CircuitLineRenderer : MonoBehaviour
{
    public LineRenderer _unityEngineLineRender;
}
